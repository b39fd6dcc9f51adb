<%@ Control Language="C#" Inherits="Worklog.UserControls.Logs" %>
<ul class="nav">
    <li class="<%=IsHover(0) %>"><a href="Log.aspx">工作事项</a></li>
    <li class="<%=IsHover(1) %>"><a href="Log2.aspx">同事事项</a></li>
    <li class="<%=IsHover(2) %>"><a href="My_Log.aspx">项目日志</a></li>
    <li class="<%=IsHover(3) %>"><a href="My_Log_Calendar.aspx">日志日历</a></li>
    <li class="<%=IsHover(4) %>"><a href="mate_log.aspx">同事日志</a></li>
    <li class="<%=IsHover(5) %>"><a href="Project_Log_Calendar.aspx">团队日志</a></li>
    <li class="<%=IsHover(6) %>"><a href="report.aspx">项目周报</a></li>
</ul>
