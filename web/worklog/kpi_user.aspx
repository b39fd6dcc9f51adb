<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.worklog.Kpi_User" Title="考核人员" %>
<%@ Register TagPrefix="uc" TagName="kpi" Src="~/usercontrols/kpi.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:kpi ID="kpi1" runat="server" CurrentIndex="1" />
<p><a href="addlotuser.aspx" onclick="window.open(this.href,'addlotuser','width=600,height=450');return false;">添加考核人员</a></p>
<asp:ListView ID="lv_member" runat="server" DataSourceID="SqlDataSource1">
    <LayoutTemplate><table class="list"><tr><th>姓名</th><th>登录名</th><th>部门</th></tr><tr runat="server" id="itemPlaceholder" /></table></LayoutTemplate>
    <ItemTemplate><tr><td><%# Eval("displayname") %></td><td><%# Eval("username") %></td><td><%# Eval("department") %></td></tr></ItemTemplate>
    <EmptyDataTemplate>还没有需要您考核的人员</EmptyDataTemplate>
</asp:ListView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>" OnSelecting="SqlDataSource1_Selecting"
    SelectCommand="select distinct users_users.uid, username, displayname, department from worklog_kpi_users inner join users_users on worklog_kpi_users.kid=users_users.uid where cuid=@cuid order by username">
    <SelectParameters><asp:Parameter Name="cuid" Type="Int32" /></SelectParameters>
</asp:SqlDataSource>
</asp:Content>
