<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.Worklog.Plan_AddEditMilestone" Title="编辑里程碑" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p>里程碑 <asp:TextBox ID="txtMilestone" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtMilestone" ErrorMessage="请输入里程碑" /></p>
<p>优先级 <asp:DropDownList ID="ddl_priority" runat="server"><asp:ListItem>普通</asp:ListItem><asp:ListItem>重要</asp:ListItem><asp:ListItem>紧急</asp:ListItem></asp:DropDownList></p>
<p><asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    <asp:Button ID="btnDel" runat="server" Text="删除" CausesValidation="false" OnClick="btnDel_Click" OnClientClick="return confirm('确定删除此里程碑吗?');" />
    <a href="Plan_Milestone.aspx">返回</a></p>
<asp:GridView ID="gv_list" runat="server" AutoGenerateColumns="false" DataSourceID="SqlDataSource1" OnRowDataBound="gv_list_RowDataBound" EmptyDataText="没有目标">
    <Columns>
        <asp:BoundField DataField="milestone" HeaderText="目标" />
        <asp:BoundField DataField="planstartdate" HeaderText="计划开始" DataFormatString="{0:yyyy-MM-dd}" />
        <asp:BoundField DataField="planenddate" HeaderText="计划结束" DataFormatString="{0:yyyy-MM-dd}" />
        <asp:BoundField DataField="per" HeaderText="完成%" />
    </Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
    SelectCommand="select id, milestone, planstartdate, planenddate, per from worklog_plan_info where ismilestone=0 and mid=@mid order by orderid asc, milestone asc">
    <SelectParameters><asp:QueryStringParameter Name="mid" QueryStringField="mid" Type="Int32" /></SelectParameters>
</asp:SqlDataSource>
</asp:Content>
