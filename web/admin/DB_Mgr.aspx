<%@ Page Title="数据库管理" Language="C#" MasterPageFile="Admin.master" Inherits="Vote.Admin.DB_Mgr" ValidateRequest="false" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<table><tr><td valign="top">
    <asp:ListBox ID="lb_lists" runat="server" Rows="25" AutoPostBack="true" OnSelectedIndexChanged="lb_lists_SelectedIndexChanged" />
</td><td valign="top">
    <p><asp:TextBox ID="txt_sql" runat="server" TextMode="MultiLine" Rows="4" Columns="80" /> <asp:Button ID="btn_exe" runat="server" Text="执行" OnClick="btn_exe_Click" /></p>
    <asp:GridView ID="GridView1" runat="server" AllowPaging="true" PageSize="20" OnPageIndexChanging="GridView1_PageIndexChanging" OnRowDeleting="GridView1_RowDeleting" />
</td></tr></table>
</asp:Content>
