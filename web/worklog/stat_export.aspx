<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.worklog.Stat_Export" Title="数据导出" %>
<%@ Register TagPrefix="uc" TagName="Stat" Src="~/usercontrols/Stat.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:Stat ID="Stat1" runat="server" CurrentIndex="2" />
<ul class="export">
    <li><a href="../helpdesk/export_data.aspx?types=log">导出我的日志</a></li>
    <li><a href="../helpdesk/export_data.aspx?types=project">导出当前我所属的项目</a></li>
</ul>
</asp:Content>
