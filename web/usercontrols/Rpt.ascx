<%@ Control Language="C#" Inherits="Worklog.UserControls.Rpt" %>
<ul class="nav">
    <li class="<%=IsHover(0) %>"><a href="rpt_intro.aspx">团队日志考评</a></li>
    <li class="<%=IsHover(1) %>"><a href="mylog_listview.aspx">工作总结</a></li>
    <li class="<%=IsHover(2) %>"><a href="report_submit.aspx">提交总结</a></li>
    <li class="<%=IsHover(3) %>"><a href="myaudit.aspx">我的审阅</a></li>
    <li class="<%=IsHover(4) %>"><a href="kpi.aspx">任务绩点</a></li>
</ul>
