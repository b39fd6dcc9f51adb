<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="worklog.worklog.Log_Mate" %>
<%@ Register Src="~/usercontrols/Logs.ascx" TagPrefix="uc" TagName="Logs" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<uc:Logs ID="log1" runat="server" CurrentIndex="1" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<p><asp:LinkButton ID="lb_people" runat="server" Text="按人员" CommandName="ViewByPeople" OnClick="lb_people_Click" />
    <asp:LinkButton ID="lb_dept" runat="server" Text="按部门" CommandName="ViewByDept" OnClick="lb_dept_Click" /></p>
<asp:CheckBoxList ID="cbl_users" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="cbl_users_SelectedIndexChanged" />
<p><asp:LinkButton ID="lb_prev" runat="server" Text="上一月" OnClick="lb_prev_Click" />
    <asp:LinkButton ID="lb_current" runat="server" OnClick="lb_current_Click" />
    <asp:LinkButton ID="lb_next" runat="server" Text="下一月" OnClick="lb_next_Click" />
    <asp:CheckBox ID="cb_px" runat="server" Text="倒序" AutoPostBack="true" OnCheckedChanged="cb_type_CheckedChanged" /></p>
<asp:ListView ID="lv_logs" runat="server" DataSourceID="sqldatasource1">
    <LayoutTemplate>
        <table><tr><th>日期</th><th>姓名</th><th>事项</th><th>分类</th><th>系统分类</th></tr>
        <tr id="itemPlaceholder" runat="server" /></table>
    </LayoutTemplate>
    <ItemTemplate>
        <tr><td><%# FormatDt(Eval("logdate")) %></td><td><%# Eval("username") %></td><td><%# Eval("name") %></td>
            <td><%# Eval("catname") %></td><td><%# Eval("syscat") %></td></tr>
    </ItemTemplate>
    <EmptyDataTemplate>没有工作事项</EmptyDataTemplate>
</asp:ListView>
<asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_logs" PageSize="30">
    <Fields><asp:NumericPagerField /></Fields>
</asp:DataPager>
<asp:SqlDataSource ID="sqldatasource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
    SelectCommand="select id, status, name, logdate, catname, syscat, username from worklog_list where 1=0" />
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
