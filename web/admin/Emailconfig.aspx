<%@ Page Language="C#" MasterPageFile="AdMaster.master" Inherits="Book.Admin.Emailconfig" Title="邮件设置" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p><asp:CheckBox ID="cb_issendmail" runat="server" Text="发送邮件通知" /></p>
    <p>SMTP 服务器 <asp:TextBox ID="txt_smtp" runat="server" /> 端口 <asp:TextBox ID="txt_port" runat="server" /></p>
    <p>用户名 <asp:TextBox ID="txt_username" runat="server" /> 密码 <asp:TextBox ID="txt_pwd" runat="server" /></p>
    <p>发件地址 <asp:TextBox ID="txt_mail" runat="server" /> 显示名 <asp:TextBox ID="txt_friendlyname" runat="server" /></p>
    <p><asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" /></p>
    <p>测试收件地址 <asp:TextBox ID="txt_testemail" runat="server" /> <asp:Button ID="Button2" runat="server" Text="发送测试邮件" OnClick="Button2_Click" /></p>
</asp:Content>
