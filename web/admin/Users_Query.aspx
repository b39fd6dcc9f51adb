<%@ Page Language="C#" Inherits="Vote.Admin.Users_Query" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>人员查询</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <h2>人员查询</h2> <a href="Users_Query.aspx?t=dept">按部门</a> <a href="Users_Query.aspx?t=role">按角色</a>
    <table><tr>
        <td valign="top"><asp:ListBox ID="lb_lists" runat="server" Rows="20" AutoPostBack="true" OnSelectedIndexChanged="lb_lists_SelectedIndexChanged" /></td>
        <td valign="top">共 <asp:Literal ID="lt_number" runat="server" /> 人
            <asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" /></td>
    </tr></table>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>" OnSelected="SqlDataSource1_Selected" />
</div>
</form>
</body>
</html>
