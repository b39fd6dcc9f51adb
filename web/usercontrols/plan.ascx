<%@ Control Language="C#" Inherits="Worklog.UserControls.plan" %>
<ul class="nav">
    <li class="<%=IsHover(0) %>"><a href="Plan_My.aspx">我的计划</a></li>
    <li class="<%=IsHover(1) %>"><a href="Plan_Category.aspx">计划分类</a></li>
    <li class="<%=IsHover(2) %>"><a href="plan_createplan.aspx">创建计划</a></li>
    <li class="<%=IsHover(3) %>"><a href="Plan_Milestone.aspx">里程碑和目标</a></li>
    <li class="<%=IsHover(4) %>"><a href="Plan_Lights.aspx">红绿灯</a></li>
</ul>
