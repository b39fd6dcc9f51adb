<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.Worklog.project_gantt" Title="项目进度" %>
<%@ Import Namespace="System.Data" %>
<%@ Register TagPrefix="uc" TagName="proj" Src="~/usercontrols/proj.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:proj ID="proj1" runat="server" CurrentIndex="3" />
<table>
    <tr><th>项目</th><th>负责人</th><th>状态</th><th>开始日期</th><th>工期(天)</th><th>进度</th></tr>
<%  //有开始日期的可见项目,每天 4 个像素,从最早的开始日期画起
    DataTable dt = DBHelper.Instance.ExeDataSet(" select projectname,mgrname,status,startdate,during from worklog_projects where visible=N'可见' and startdate>'1900-01-01' order by startdate asc, porder asc ").Tables[0];
    DateTime first = dt.Rows.Count > 0 ? (DateTime)dt.Rows[0]["startdate"] : DateTime.Today;
    foreach (DataRow dr in dt.Rows)
    {
        DateTime start = (DateTime)dr["startdate"]; %>
    <tr><td><%=Server.HtmlEncode(dr["projectname"].ToString()) %></td><td><%=Server.HtmlEncode(dr["mgrname"].ToString()) %></td><td><%=dr["status"] %></td>
        <td><%=start.ToString("yyyy-MM-dd") %></td><td><%=dr["during"] %></td>
        <td><div style="margin-left:<%=(start - first).Days * 4 %>px;width:<%=(int)(Convert.ToDouble(dr["during"]) * 4) %>px;height:12px;background:#3a6ea5"></div></td></tr>
<%  } %>
</table>
</asp:Content>
