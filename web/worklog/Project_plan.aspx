<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.Worklog.Project_plan" Title="项目计划" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<table><tr><td valign="top">
    <asp:TreeView ID="tv_dept" runat="server" />
</td><td valign="top">
<div id="content" runat="server">
<asp:Repeater ID="rpt_Milestone" runat="server" OnItemDataBound="rpt_Milestone_ItemDataBound"><ItemTemplate>
    <h4><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("milestones"))) %> <%# Eval("milestonetype") %>
        <a href="Project_plan.aspx?id=<%# Eval("treeid") %>&mid=<%# Eval("id") %>" onclick="return confirm('确定删除此里程碑及其目标吗?');">删除</a></h4>
    <asp:GridView ID="gv_Task" runat="server" AutoGenerateColumns="false" DataSource='<%# GetTaskFromMid(Eval("id")) %>' OnRowDataBound="rpt_Task_databind" EmptyDataText="没有目标">
        <Columns>
            <asp:BoundField DataField="target" HeaderText="目标" />
            <asp:BoundField DataField="PlanStartDate" HeaderText="计划开始" DataFormatString="{0:yyyy-MM-dd}" />
            <asp:BoundField DataField="PlanEndDate" HeaderText="计划结束" DataFormatString="{0:yyyy-MM-dd}" />
            <asp:BoundField DataField="ActualStartDate" HeaderText="实际开始" DataFormatString="{0:yyyy-MM-dd}" />
            <asp:BoundField DataField="ActualEndDate" HeaderText="实际结束" DataFormatString="{0:yyyy-MM-dd}" />
            <asp:BoundField DataField="percentage" HeaderText="完成%" />
            <asp:TemplateField HeaderText="关闭"><ItemTemplate><asp:Literal ID="ltSignoff" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="锁定"><ItemTemplate><asp:Literal ID="ltLock" runat="server" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
</ItemTemplate></asp:Repeater>
</div>
</td></tr></table>
</asp:Content>
