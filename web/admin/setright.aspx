<%@ Page Language="C#" Inherits="Book.Admin.Setright" %>
<%@ Register Assembly="worklog" Namespace="Zalvatro.Controls" TagPrefix="zc" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>设置角色</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <h2>设置角色 <asp:Label ID="lbl_username" runat="server" /></h2>
    <zc:ListPicker ID="ctlRoles" runat="server" />
    <p><asp:Button ID="Button1" runat="server" Text="确定" OnClick="Button1_Click" /></p>
</div>
</form>
</body>
</html>
