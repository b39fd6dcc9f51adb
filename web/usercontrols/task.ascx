<%@ Control Language="C#" Inherits="Worklog.UserControls.task" %>
<ul class="nav">
    <li class="<%=IsHover(0) %>"><a href="Task_Asign_Me.aspx">分配给我的任务</a></li>
    <li class="<%=IsHover(1) %>"><a href="Task_I_Asign.aspx">我分配的任务</a></li>
    <li class="<%=IsHover(2) %>"><a href="Task_Plan.aspx">共享给我的计划</a></li>
</ul>
