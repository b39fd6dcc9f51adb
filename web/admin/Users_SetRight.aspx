<%@ Page Language="C#" Inherits="Dotnet.Admin.Users_SetRight" %>
<%@ Register Assembly="worklog" Namespace="Zalvatro.Controls" TagPrefix="zc" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>设置角色</title><link href="../css/style.css" rel="stylesheet" />
<script src="../js/worklog.js"></script></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <h2>设置角色 <asp:Label ID="lbl_username" runat="server" /></h2>
    <p>左边为可选角色,右边为已有角色。</p>
    <zc:xMover ID="ctlRoles" runat="server" />
    <p><asp:Button ID="Button1" runat="server" Text="确定" OnClick="Button1_Click" />
        <asp:Button ID="reset" runat="server" Text="重置角色" OnClick="reset_Click" /></p>
</div>
</form>
</body>
</html>
