<%@ Control Language="C#" Inherits="Worklog.UserControls.proj" %>
<ul class="nav">
    <asp:PlaceHolder ID="pl_proj" runat="server"><li class="<%=IsHover(0) %>"><a href="Project_home.aspx">我的项目</a></li></asp:PlaceHolder>
    <asp:PlaceHolder ID="pl_new" runat="server"><li class="<%=IsHover(1) %>"><a href="Project_Addedit.aspx">新建项目</a></li></asp:PlaceHolder>
    <li class="<%=IsHover(2) %>"><a href="project.aspx">项目日志</a></li>
    <li class="<%=IsHover(3) %>"><a href="project_gantt.aspx">项目进度</a></li>
    <li class="<%=IsHover(4) %>"><a href="stat_proj.aspx">项目统计</a></li>
    <li class="<%=IsHover(5) %>"><a href="proj_Helper.aspx">帮助</a></li>
</ul>
