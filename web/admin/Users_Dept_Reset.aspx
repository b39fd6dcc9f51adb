<%@ Page Language="C#" Inherits="Dotnet.Admin.Users_Dept_Reset" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>重建部门</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <h2>由用户资料重建部门</h2>
    <p>清空部门表,再以用户的部门重新生成。<a href="Users_Dept.aspx">部门</a></p>
    <p><asp:Button ID="Button2" runat="server" Text="重建部门" OnClick="Button1_Click" OnClientClick="return confirm('确定重建部门?');" /></p>
</div>
</form>
</body>
</html>
