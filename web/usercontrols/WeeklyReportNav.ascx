<%@ Control Language="C#" Inherits="Worklog.UserControls.WeeklyReportNav" %>
<ul class="menu">
    <li class="<%=IsHover(0) %>"><a href="WeeklyReport_My.aspx">我的报告</a></li>
    <li class="<%=IsHover(1) %>"><a href="WeeklyReport_New.aspx">写报告</a></li>
</ul>
