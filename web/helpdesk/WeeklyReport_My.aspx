<%@ Page Language="C#" MasterPageFile="~/worklog/worklog.master" Inherits="helpdesk.helpdesk.WeeklyReport_My" Title="我的报告" %>
<%@ Register Src="~/usercontrols/WeeklyReportNav.ascx" TagName="WeeklyReportNav" TagPrefix="uc1" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script src="../js/worklog.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc1:WeeklyReportNav ID="WeeklyReportNav1" runat="server" CurrentIndex="0" />
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>" />
<asp:ListView ID="ListView1" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="id">
    <LayoutTemplate>
        <table>
            <tr><th></th><th>主题</th><th>类型</th><th>填写人</th><th>填写时间</th><th>状态</th><th></th></tr>
            <tr id="itemPlaceholder" runat="server" />
        </table>
        <input type="button" value="删除选中" onclick="DeleteReports()" />
    </LayoutTemplate>
    <ItemTemplate>
        <tr>
            <td><input type="checkbox" name="cb_id" value="<%# Eval("id") %>" /></td>
            <td><a href="WeeklyReport_Detail.aspx?id=<%# Eval("id") %>"><%# Eval("subject") %></a></td>
            <td><%# Eval("types") %></td>
            <td><%# Eval("username") %></td>
            <td><%# Eval("createdate") %></td>
            <td><%# Eval("commstatus").ToString() == "-1" ? "已提交" : "" %></td>
            <td><a href="WeeklyReport_Edit.aspx?id=<%# Eval("id") %>">编辑</a> <a href="../weekly_export.aspx?id=<%# Eval("id") %>">导出</a></td>
        </tr>
    </ItemTemplate>
    <EmptyDataTemplate>还没有报告。</EmptyDataTemplate>
</asp:ListView>
</asp:Content>
