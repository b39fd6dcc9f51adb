<%@ Control Language="C#" Inherits="Worklog.UserControls.proj" %>
<ul class="menu">
    <li class="<%=IsHover(0) %>"><a href="Project_home.aspx">我的项目</a></li>
    <li class="<%=IsHover(1) %>"><a href="ProjectLog.aspx">项目日志</a></li>
    <asp:PlaceHolder ID="pl_proj" runat="server"><li class="<%=IsHover(2) %>"><a href="project.aspx">项目管理</a></li></asp:PlaceHolder>
    <asp:PlaceHolder ID="pl_new" runat="server"><li class="<%=IsHover(3) %>"><a href="Project_Addedit.aspx">新建项目</a></li></asp:PlaceHolder>
</ul>
