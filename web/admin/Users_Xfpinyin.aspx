<%@ Page Language="C#" Inherits="Dotnet.Admin.Users_Xfpinyin" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>重建拼音</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <h2>重建用户姓名的拼音首字母</h2>
    <p><asp:Button ID="btn_fix_pin" runat="server" Text="重建拼音" OnClick="btn_fix_pin_Click" /></p>
</div>
</form>
</body>
</html>
