<%@ Page Language="C#" Inherits="Portal.Portal.Popup" %>
<%@ Register TagPrefix="zc" Namespace="Zalvatro.Controls" Assembly="worklog" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>选择</title>
    <link href="../css/style.css" rel="stylesheet" />
</head>
<body>
<form id="form1" runat="server">
<div class="box">
    <asp:HiddenField ID="hf_types" runat="server" Value="txt_user" />
    <p><asp:TextBox ID="txtAD" runat="server" /> <asp:Button ID="Search" runat="server" Text="搜索" OnClick="Search_Click" /></p>
    <zc:xMover ID="BhMover1" runat="server" />
    <p><asp:Button ID="Close" runat="server" Text="确定" OnClick="Add_Click" /></p>
</div>
</form>
</body>
</html>
