<%@ Page Language="C#" Inherits="SimlpeUploadFile" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>上传附件</title></head>
<body>
<form id="form1" runat="server">
    <p>文件 <asp:FileUpload ID="f" runat="server" /></p>
    <p>标题 <asp:TextBox ID="TextBox1" runat="server" /> <asp:Button ID="Button1" runat="server" Text="上传" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
