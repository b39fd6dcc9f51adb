<%@ Page Language="C#" Inherits="Book.getpassword" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>找回密码</title><link href="css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <h2>找回密码</h2>
    <p>注册邮件 <asp:TextBox ID="myemail" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="myemail" ErrorMessage="请输入邮件" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="myemail" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="邮件格式不正确" /></p>
    <p><asp:Button ID="btn_getpassword" runat="server" Text="发送" OnClick="btn_getpassword_Click" /> <a href="login.aspx">登录</a></p>
</div>
</form>
</body>
</html>
