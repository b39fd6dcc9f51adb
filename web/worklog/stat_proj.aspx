<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.worklog.Stat_Proj" Title="项目统计" %>
<%@ Register TagPrefix="uc" TagName="proj" Src="~/usercontrols/proj.ascx" %>
<%@ Import Namespace="System.Data" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:proj ID="proj1" runat="server" CurrentIndex="4" />
<h3>项目统计</h3>
<a href="stat_project.aspx">项目分类统计</a>
<table>
    <tr><th>项目</th><th>负责人</th><th>状态</th><th>日志数</th><th>人数</th><th>工时</th></tr>
<%  //各可见项目的日志条数、人数和工时合计
    foreach (DataRow dr in DBHelper.Instance.ExeDataSet(@" select worklog_projects.id,projectname,mgrname,worklog_projects.status,count(worklog_project_log.id) c,count(distinct worklog_project_log.uid) u,sum(worklog_project_log.during) during
 from worklog_projects left join worklog_projectcat on worklog_projectcat.pid=worklog_projects.id left join worklog_project_log on worklog_project_log.catid=worklog_projectcat.id
 where worklog_projects.visible=N'可见' group by worklog_projects.id,projectname,mgrname,worklog_projects.status,porder order by porder asc, worklog_projects.id desc ").Tables[0].Rows)
    { %>
    <tr><td><%=Server.HtmlEncode(dr["projectname"].ToString()) %></td><td><%=Server.HtmlEncode(dr["mgrname"].ToString()) %></td><td><%=dr["status"] %></td><td><%=dr["c"] %></td><td><%=dr["u"] %></td><td><%=dr["during"] is DBNull ? "0" : dr["during"] %></td></tr>
<%  } %>
</table>
</asp:Content>
