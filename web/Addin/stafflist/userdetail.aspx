<%@ Page Language="C#" Inherits="Portal.Addin.stafflist.userdetail" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>个人资料</title><link href="../../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <p><asp:Label ID="avtor" runat="server" /></p>
    <table>
        <tr><td>登录名</td><td><asp:TextBox ID="samaccountname" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>姓名</td><td><asp:TextBox ID="displayname" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>部门</td><td><asp:DropDownList ID="department" runat="server" Enabled="false" /></td></tr>
        <tr><td>办公室</td><td><asp:TextBox ID="office" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>职务</td><td><asp:TextBox ID="title" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>工号</td><td><asp:TextBox ID="staffcode" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>电话</td><td><asp:TextBox ID="tel" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>邮件</td><td><asp:TextBox ID="mail" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>公司</td><td><asp:TextBox ID="company" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>性别</td><td><asp:DropDownList ID="sex" runat="server" Enabled="false"><asp:ListItem></asp:ListItem><asp:ListItem>男</asp:ListItem><asp:ListItem>女</asp:ListItem></asp:DropDownList></td></tr>
        <tr><td></td><td><asp:CheckBox ID="isstaff" runat="server" Text="员工" Enabled="false" /> <asp:CheckBox ID="ismgr" runat="server" Text="经理" Enabled="false" /> <asp:CheckBox ID="issec" runat="server" Text="秘书" Enabled="false" /></td></tr>
    </table>
</div>
</form>
</body>
</html>
