<%@ Page Language="C#" Inherits="Vote.Admin.File_Edit" ValidateRequest="false" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>编辑文件</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <h2>编辑文件</h2>
    <textarea id="txt" rows="30" cols="120"><asp:Literal ID="lt" runat="server" Mode="Encode" /></textarea>
    <asp:HiddenField ID="hf_value" runat="server" />
    <p><asp:Button ID="btn_save" runat="server" Text="保存" OnClick="btnsave_Click" OnClientClick="document.getElementById('hf_value').value=document.getElementById('txt').value;" /></p>
</div>
</form>
</body>
</html>
