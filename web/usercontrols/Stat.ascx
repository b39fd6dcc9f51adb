<%@ Control Language="C#" Inherits="Worklog.UserControls.Stat" %>
<ul class="nav">
    <li class="<%=IsHover(0) %>"><a href="stat_report.aspx">我的统计</a></li>
    <li class="<%=IsHover(1) %>"><a href="kpitable.aspx">团队工作报表</a></li>
    <li class="<%=IsHover(2) %>"><a href="stat_export.aspx">数据导出</a></li>
</ul>
