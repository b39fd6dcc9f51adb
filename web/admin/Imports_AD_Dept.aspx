<%@ Page Language="C#" Inherits="Vote.Admin.Imports_AD_Dept" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>从 AD 导入部门</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <h2>从 AD 导入部门</h2>
    <p><asp:Button ID="btn_import" runat="server" Text="导入部门" OnClick="btn_import_Click" /></p>
</div>
</form>
</body>
</html>
