<%@ Page Language="C#" Inherits="Appform.Admin.ImportMember" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>从 Excel 导入用户</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <h2>从 Excel 导入用户</h2>
    <p>Excel 文件(工作表“员工模板”) <asp:FileUpload ID="fudExcel" runat="server" /></p>
    <p><asp:CheckBox ID="cb_deletemember" runat="server" Text="先删除现有用户" /></p>
    <p><asp:Button ID="Button1" runat="server" Text="导入" OnClick="btnUpload_Click" /></p>
</div>
</form>
</body>
</html>
