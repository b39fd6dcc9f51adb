<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.Worklog.Plan_Lights" Title="红绿灯" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p>计划类别 <asp:DropDownList ID="ddl_plancatname" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_plancatname_SelectedIndexChanged" />
    计划 <asp:DropDownList ID="ddl_planname" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_planname_SelectedIndexChanged" /></p>
<asp:Repeater ID="rpt_Milestone" runat="server" OnItemDataBound="rpt_Milestone_ItemDataBound"><ItemTemplate>
    <h4><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("milestone"))) %></h4>
    <asp:GridView ID="gv_Task" runat="server" AutoGenerateColumns="false" DataSource='<%# GetTargetFromMid(Eval("id")) %>' OnRowDataBound="gv_Task_databind" EmptyDataText="没有目标">
        <Columns>
            <asp:TemplateField HeaderText="状态"><ItemTemplate><%# PlanHelper.GetCurrentPlanStatus(Eval("isclose"), Eval("planstartdate"), Eval("planenddate"), Eval("actualstartdate"), Eval("actualenddate")) %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="目标"><ItemTemplate><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("milestone"))) %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="计划开始"><ItemTemplate><%# PlanHelper.FormatDate(Eval("planstartdate")) %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="计划结束"><ItemTemplate><%# PlanHelper.FormatDate(Eval("planenddate")) %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="实际开始"><ItemTemplate><%# PlanHelper.FormatDate(Eval("actualstartdate")) %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="实际结束"><ItemTemplate><%# PlanHelper.FormatDate(Eval("actualenddate")) %></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="per" HeaderText="完成%" />
            <asp:TemplateField HeaderText="关闭"><ItemTemplate><asp:Literal ID="ltSignoff" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="锁定"><ItemTemplate><asp:Literal ID="ltLock" runat="server" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
</ItemTemplate></asp:Repeater>
</asp:Content>
