<%@ Page Language="C#" Inherits="Appform.Admin.Dept_User" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>通讯录</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <h2>通讯录</h2>
    <asp:RadioButtonList ID="rbl_types" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rbl_types_SelectedIndexChanged">
        <asp:ListItem Value="dept">按部门</asp:ListItem><asp:ListItem Value="office">按办公室</asp:ListItem><asp:ListItem Value="title">按职务</asp:ListItem>
    </asp:RadioButtonList>
    <p><asp:Repeater ID="rpt_cat" runat="server"><ItemTemplate>
        <asp:LinkButton runat="server" OnClick="btnFilter" CommandArgument='<%# Eval("name") %>'><%# Eval("name") %></asp:LinkButton>
    </ItemTemplate></asp:Repeater></p>
    <table>
        <tr><th>分组</th><th>姓名</th><th>登录名</th><th>部门</th><th>邮件</th><th>电话</th><th>工号</th></tr>
        <asp:Repeater ID="rpt_lists" runat="server"><ItemTemplate>
        <tr><td><%# Eval("keys") %></td><td><%# Eval("displayname") %></td><td><%# Eval("username") %></td><td><%# Eval("dept") %></td>
            <td><%# Eval("email") %></td><td><%# Eval("tel") %></td><td><%# Eval("staffcode") %></td></tr>
        </ItemTemplate></asp:Repeater>
    </table>
</div>
</form>
</body>
</html>
