<%@ Page Language="C#" Inherits="Worklog.Userinfo" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>员工名片</title><link href="css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
    <asp:Panel ID="Panel1" runat="server" CssClass="box" />
</form>
</body>
</html>
