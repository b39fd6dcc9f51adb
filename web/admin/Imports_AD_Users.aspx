<%@ Page Language="C#" Inherits="Vote.Admin.Imports_AD_Users" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>从 AD 导入用户</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <h2>从 AD 导入用户</h2>
    <p><asp:Button ID="btn_import" runat="server" Text="导入用户" OnClick="btn_imports_Click" /></p>
</div>
</form>
</body>
</html>
