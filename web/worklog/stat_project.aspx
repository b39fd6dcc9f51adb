<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.worklog.Stat_Project" Title="项目分类统计" %>
<%@ Import Namespace="System.Data" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>项目分类统计</h3>
<table>
    <tr><th>项目</th><th>分类</th><th>日志数</th><th>人数</th><th>工时</th></tr>
<%  //各可见项目、各分类的日志条数、人数和工时合计
    foreach (DataRow dr in DBHelper.Instance.ExeDataSet(@" select projectname,catname,count(worklog_project_log.id) c,count(distinct worklog_project_log.uid) u,sum(worklog_project_log.during) during
 from worklog_projectcat inner join worklog_projects on worklog_projectcat.pid=worklog_projects.id left join worklog_project_log on worklog_project_log.catid=worklog_projectcat.id
 where worklog_projects.visible=N'可见' group by worklog_projects.id,projectname,porder,worklog_projectcat.id,catname,worklog_projectcat.orderid order by porder asc, worklog_projects.id desc, worklog_projectcat.orderid asc ").Tables[0].Rows)
    { %>
    <tr><td><%=Server.HtmlEncode(dr["projectname"].ToString()) %></td><td><%=Server.HtmlEncode(dr["catname"].ToString()) %></td><td><%=dr["c"] %></td><td><%=dr["u"] %></td><td><%=dr["during"] is DBNull ? "0" : dr["during"] %></td></tr>
<%  } %>
</table>
</asp:Content>
