<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.Worklog.myaudit" %>
<%@ Register Src="~/usercontrols/Rpt.ascx" TagPrefix="uc" TagName="Rpt" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:Rpt ID="log1" runat="server" CurrentIndex="3" />
<h3>待审阅</h3>
<asp:ListView ID="ListView1" runat="server" DataSourceID="SqlDataSource1">
    <LayoutTemplate>
        <table><tr><th>状态</th><th>标题</th><th>类型</th><th>提交人</th><th>日期</th><th>内容</th></tr>
        <tr id="itemPlaceholder" runat="server" /></table>
    </LayoutTemplate>
    <ItemTemplate>
        <tr><td><%# GetCommStatus(Eval("commstatus")) %></td>
            <td><a href="../helpdesk/WeeklyReport_Detail.aspx?id=<%# Eval("id") %>" target="_blank"><%# Eval("subject") %></a></td>
            <td><%# Eval("types") %></td><td><%# Eval("username") %></td>
            <td><%# Eval("createdate", "{0:yyyy-MM-dd}") %></td><td><%# Eval("contents") %></td></tr>
    </ItemTemplate>
    <EmptyDataTemplate>没有待审阅的报告</EmptyDataTemplate>
</asp:ListView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>" OnSelecting="SqlDataSource1_Selecting">
    <SelectParameters><asp:Parameter Name="uid" Type="Int32" /></SelectParameters>
</asp:SqlDataSource>
<h3>已审阅</h3>
<asp:GridView ID="gv_audited" runat="server" DataSourceID="SqlDataSource2" AutoGenerateColumns="false" EmptyDataText="没有已审阅的报告">
    <Columns>
        <asp:TemplateField HeaderText="状态"><ItemTemplate><%# GetCommStatus(Eval("commstatus")) %></ItemTemplate></asp:TemplateField>
        <asp:HyperLinkField DataTextField="subject" HeaderText="标题" DataNavigateUrlFields="id" DataNavigateUrlFormatString="../helpdesk/WeeklyReport_Detail.aspx?id={0}" Target="_blank" />
        <asp:BoundField DataField="types" HeaderText="类型" />
        <asp:BoundField DataField="username" HeaderText="提交人" />
        <asp:BoundField DataField="createdate" HeaderText="日期" DataFormatString="{0:yyyy-MM-dd}" />
    </Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>" />
</asp:Content>
