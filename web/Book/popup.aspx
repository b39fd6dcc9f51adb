<%@ Page Language="C#" Inherits="Book.Book.Popup" %>
<%@ Register Assembly="worklog" Namespace="MoverControl" TagPrefix="bh" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>选择人员</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <p><asp:TextBox ID="txtAD" runat="server" /> <asp:Button ID="Search" runat="server" Text="查找" OnClick="Search_Click" /></p>
    <bh:bhMover ID="BhMover1" runat="server" />
    <asp:HiddenField ID="hf_cookiename" runat="server" />
    <p><asp:Button ID="Button1" runat="server" Text="确定" OnClick="Button1_Click" /></p>
</div>
</form>
</body>
</html>
