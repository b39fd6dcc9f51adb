<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="worklog.worklog.Task_Plan" Title="共享给我的计划" %>
<%@ Register TagPrefix="uc" TagName="task" Src="~/usercontrols/task.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:task ID="taskmenu" runat="server" CurrentIndex="2" />
<p>计划 <asp:DropDownList ID="ddl_plan" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_plan_SelectedIndexChanged" />
    <asp:Panel ID="pnl_canedit" runat="server" Visible="false"><a href="Plan_Milestone.aspx?id=<%=planid %>">编辑此计划</a></asp:Panel></p>
<asp:Repeater ID="rpt_milestone" runat="server" Visible="false"><ItemTemplate>
    <h4><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("milestone"))) %></h4>
    <asp:Repeater ID="rpt_target" runat="server" DataSource='<%# GetDetail(Eval("id")) %>'>
        <HeaderTemplate><table><tr><th>目标</th><th>计划开始</th><th>计划结束</th><th>实际开始</th><th>实际结束</th><th>完成%</th></tr></HeaderTemplate>
        <ItemTemplate><tr><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("milestone"))) %><%# Eval("islock").ToString() == "1" ? " (锁定)" : "" %></td>
            <td><%# PlanHelper.FormatDate(Eval("planstartdate")) %></td><td><%# PlanHelper.FormatDate(Eval("planenddate")) %></td>
            <td><%# PlanHelper.FormatDate(Eval("actualstartdate")) %></td><td><%# PlanHelper.FormatDate(Eval("actualenddate")) %></td><td><%# Eval("per") %></td></tr></ItemTemplate>
        <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
</ItemTemplate></asp:Repeater>
</asp:Content>
