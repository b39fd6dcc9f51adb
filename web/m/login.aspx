<%@ Page Language="C#" Inherits="Book.Login" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>登录</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server" action="login.aspx?ReturnUrl=%2fm%2fdefault.aspx">
<div class="box">
    <h2>用户登录</h2>
    <p>用户名 <asp:TextBox ID="txt_username" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txt_username" ErrorMessage="请输入用户名" /></p>
    <p>密　码 <asp:TextBox ID="txt_pwd" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txt_pwd" ErrorMessage="请输入密码" /></p>
    <p><asp:Button ID="Button1" runat="server" Text="登录" OnClick="Button1_Click" /></p>
</div>
</form>
</body>
</html>
