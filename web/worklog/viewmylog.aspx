<%@ Page Language="C#" Inherits="Worklog.worklog.ViewMyLog" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>查看日志</title><link href="../css/style.css" rel="stylesheet" />
<script src="../js/jquery.min.js"></script><script src="../js/layer/layer.js"></script><script src="../js/worklog.js"></script></head>
<body>
<form id="form1" runat="server">
<asp:Label ID="lbl_logs" runat="server" />
</form>
</body>
</html>
