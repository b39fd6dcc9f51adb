<%@ Page Language="C#" Inherits="Book.Book.Searchusers" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>通讯录</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="Form1" runat="server">
<div class="box">
    <p>姓名、登录名或拼音首字母 <asp:TextBox ID="txt_search" runat="server" /> <asp:Button ID="btn_search" runat="server" Text="查找" OnClick="btn_search_Click" /></p>
    <table>
        <tr><th>姓名</th><th>登录名</th><th>部门</th><th>电话</th><th>邮件</th></tr>
        <asp:Repeater ID="rpt_notad" runat="server"><ItemTemplate>
        <tr><td><%# Eval("displayname") %></td><td><%# Eval("username") %></td><td><%# Eval("Department") %></td><td><%# Eval("tel") %></td><td><%# Eval("email") %></td></tr>
        </ItemTemplate></asp:Repeater>
    </table>
</div>
</form>
</body>
</html>
