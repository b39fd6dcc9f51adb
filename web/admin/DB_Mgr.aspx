<%@ Page Language="C#" Inherits="Vote.Admin.DB_Mgr" ValidateRequest="false" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>数据库管理</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <h2>数据库管理</h2>
    <table><tr><td valign="top">
        <asp:ListBox ID="lb_lists" runat="server" Rows="25" AutoPostBack="true" OnSelectedIndexChanged="lb_lists_SelectedIndexChanged" />
    </td><td valign="top">
        <p><asp:TextBox ID="txt_sql" runat="server" TextMode="MultiLine" Rows="4" Columns="80" /> <asp:Button ID="btn_exe" runat="server" Text="执行" OnClick="btn_exe_Click" /></p>
        <asp:GridView ID="GridView1" runat="server" AllowPaging="true" PageSize="20" OnPageIndexChanging="GridView1_PageIndexChanging" OnRowDeleting="GridView1_RowDeleting" />
    </td></tr></table>
</div>
</form>
</body>
</html>
