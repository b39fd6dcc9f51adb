<%@ Page Title="从 Excel 导入用户" Language="C#" MasterPageFile="Admin.master" Inherits="Appform.Admin.ImportMember" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p>Excel 文件(工作表“员工模板”) <asp:FileUpload ID="fudExcel" runat="server" /></p>
<p><asp:CheckBox ID="cb_deletemember" runat="server" Text="先删除现有用户" /></p>
<p><asp:Button ID="Button1" runat="server" Text="导入" OnClick="btnUpload_Click" /></p>
</asp:Content>
