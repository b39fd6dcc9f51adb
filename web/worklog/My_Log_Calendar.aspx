<%@ Page Language="C#" Inherits="Worklog.worklog.My_Log_Calendar" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>日志日历</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<asp:Label ID="lbl_currentmonth" runat="server" Visible="false" />
<asp:Calendar ID="Calendar1" runat="server" OnDayRender="Calendar1_DayRender" OnVisibleMonthChanged="Calendar1_VisibleMonthChanged" Width="100%" />
</form>
</body>
</html>
