<%@ Page Language="C#" Inherits="Reporting.Admin.addlotuser" %>
<%@ Register TagPrefix="zc" Namespace="Zalvatro.Controls" Assembly="worklog" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>选择用户</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <asp:HiddenField ID="hf_types" runat="server" />
    用户名 <asp:TextBox ID="txt_username" runat="server" /> <asp:Button ID="Search" runat="server" Text="查找" OnClick="Search_Click" />
    <zc:xMover ID="BhMover1" runat="server" />
    <asp:Button ID="Close" runat="server" Text="确定" OnClick="Add_Click" />
</div>
</form>
</body>
</html>
