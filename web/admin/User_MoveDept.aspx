<%@ Page Language="C#" Inherits="Dotnet.Admin.User_MoveDept" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>移动部门</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <h2>移动到部门</h2>
    <p><asp:DropDownList ID="ddl_dept" runat="server" /> <asp:Button ID="Button1" runat="server" Text="确定" OnClick="update_Click" /></p>
</div>
</form>
</body>
</html>
