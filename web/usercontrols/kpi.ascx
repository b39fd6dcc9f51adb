<%@ Control Language="C#" Inherits="Worklog.UserControls.kpi" %>
<ul class="nav">
    <li class="<%=IsHover(0) %>"><a href="kpi_kh.aspx">KPI考核</a></li>
    <li class="<%=IsHover(1) %>"><a href="kpi_user.aspx">考核人员</a></li>
    <li class="<%=IsHover(2) %>"><a href="kpi_proj_rate.aspx">项目权重</a></li>
    <li class="<%=IsHover(3) %>"><a href="kpi_rpt.aspx">KPI报表</a></li>
</ul>
