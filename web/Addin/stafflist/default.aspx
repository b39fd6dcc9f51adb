<%@ Page Language="C#" Inherits="Portal.Addin.stafflist._default" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>通讯录</title><link href="../../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <p>姓名 <asp:TextBox ID="txt_username" runat="server" /> <asp:Button ID="Button1" runat="server" Text="查找" OnClick="Button1_Click" /></p>
    <table><tr>
        <td valign="top"><asp:TreeView ID="tv_dept" runat="server" OnSelectedNodeChanged="tv_dept_SelectedNodeChanged">
            <Nodes><asp:TreeNode Text="所有部门" Value="" Expanded="true" /></Nodes></asp:TreeView></td>
        <td valign="top"><table>
            <tr><th>姓名</th><th>部门</th><th>办公室</th><th>电话</th><th>传真</th><th>工号</th></tr>
            <asp:Repeater ID="rpt_users" runat="server"><ItemTemplate>
            <tr><td><a href="userdetail.aspx?id=<%# Eval("uid") %>"><%# Eval("displayname") %></a></td><td><%# Eval("Department") %></td>
                <td><%# Eval("Office") %></td><td><%# Eval("tel") %></td><td><%# Eval("fax") %></td><td><%# Eval("staffcode") %></td></tr>
            </ItemTemplate></asp:Repeater>
        </table></td>
    </tr></table>
</div>
</form>
</body>
</html>
