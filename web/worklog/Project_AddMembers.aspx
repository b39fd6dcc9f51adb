<%@ Page Language="C#" Inherits="Worklog.Worklog.Project_AddMembers" %>
<%@ Register TagPrefix="zc" Namespace="Zalvatro.Controls" Assembly="worklog" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>添加项目人员</title>
    <link href="../css/style.css" rel="stylesheet" />
</head>
<body>
<form id="form1" runat="server">
<div class="box">
    <asp:TextBox ID="txtAD" runat="server" /> <asp:Button ID="Search" runat="server" Text="搜索" OnClick="Search_Click" />
    <zc:xMover ID="BhMover1" runat="server" />
    <asp:Button ID="Button1" runat="server" Text="确定" OnClick="Add_Click" />
</div>
</form>
</body>
</html>
