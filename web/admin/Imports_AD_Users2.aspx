<%@ Page Language="C#" Inherits="Vote.Admin.Imports_AD_Users2" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>从 LDAP 路径导入用户</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <h2>从 LDAP 路径导入用户</h2>
    <p>LDAP 路径 <asp:TextBox ID="txt_ad" runat="server" Width="400" Text="LDAP://127.0.0.1/DC=example,DC=local" /></p>
    <p>测试账号 <asp:TextBox ID="txt_username" runat="server" /> <asp:Button ID="btn_test" runat="server" Text="测试" OnClick="btn_test_Click1" /></p>
    <p><asp:Button ID="btn_imports" runat="server" Text="导入用户" OnClick="btn_imports_Click" /></p>
</div>
</form>
</body>
</html>
