<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="worklog.worklog.Plan_Milestone" Title="里程碑和目标" %>
<%@ Register TagPrefix="uc" TagName="plan" Src="~/usercontrols/plan.ascx" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script src="../js/worklog.js"></script><script>$(editLink);</script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:plan ID="plan1" runat="server" CurrentIndex="3" />
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<table><tr><td valign="top">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:ListBox ID="lb_lists" runat="server" Rows="20" Width="180px" AutoPostBack="true" OnSelectedIndexChanged="lb_lists_SelectedIndexChanged" />
</ContentTemplate></asp:UpdatePanel>
</td><td valign="top">
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
    <h3>当前计划:<asp:Label ID="lbl_current_plan" runat="server" /></h3>
    <asp:Repeater ID="rpt_milestone" runat="server"><ItemTemplate>
        <div class="milestone">
            <label><input type="radio" name="current_mid" value="<%# Eval("mid") %>" /> <b><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("milestone"))) %></b></label>
            <a href="Plan_AddEditMilestone.aspx?mid=<%# Eval("mid") %>">编辑</a>
            <a class="layer" href="Plan_Target.aspx?mid=<%# Eval("mid") %>" title="添加目标">添加目标</a>
            <asp:Repeater ID="rpt_target" runat="server" DataSource='<%# GetDetail(Eval("mid")) %>'>
                <HeaderTemplate><table><tr><th>目标</th><th>计划开始</th><th>计划结束</th><th>实际开始</th><th>实际结束</th><th>完成%</th><th></th></tr></HeaderTemplate>
                <ItemTemplate><tr><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("milestone"))) %><%# Eval("islock").ToString() == "1" ? " (锁定)" : "" %></td>
                    <td><%# PlanHelper.FormatDate(Eval("planstartdate")) %></td><td><%# PlanHelper.FormatDate(Eval("planenddate")) %></td>
                    <td><%# PlanHelper.FormatDate(Eval("actualstartdate")) %></td><td><%# PlanHelper.FormatDate(Eval("actualenddate")) %></td>
                    <td><%# Eval("per") %></td>
                    <td><a class="layer" href="Plan_Target.aspx?mid=<%# Eval("mid") %>&tid=<%# Eval("id") %>" title="编辑目标">编辑</a></td></tr></ItemTemplate>
                <FooterTemplate></table></FooterTemplate>
            </asp:Repeater>
        </div>
    </ItemTemplate></asp:Repeater>
    <h4>添加里程碑</h4>
    <asp:TextBox ID="txt_new_milestone" runat="server" />
    <asp:DropDownList ID="ddl_priority" runat="server"><asp:ListItem>普通</asp:ListItem><asp:ListItem>重要</asp:ListItem><asp:ListItem>紧急</asp:ListItem></asp:DropDownList>
    <asp:Button ID="btn_add_milestone" runat="server" Text="添加里程碑" OnClick="btn_add_milestone_Click" />
    <h4>在选中的里程碑下添加目标</h4>
    <p>目标 <asp:TextBox ID="txtTask" runat="server" /></p>
    <p>计划开始 <asp:TextBox ID="txtPlanStartDate" runat="server" /> 计划结束 <asp:TextBox ID="txtPlanEndDate" runat="server" /></p>
    <p>实际开始 <asp:TextBox ID="txtActualStartDate" runat="server" /> 实际结束 <asp:TextBox ID="txtActualEndDate" runat="server" /></p>
    <p>备注 <asp:TextBox ID="Remarks" runat="server" /> 完成% <asp:TextBox ID="per" runat="server" Width="40" />
        <asp:RangeValidator ID="RangeValidator1" runat="server" ControlToValidate="per" Type="Integer" MinimumValue="0" MaximumValue="100" ErrorMessage="0-100" /></p>
    <p>说明 <asp:TextBox ID="txtReason" runat="server" TextMode="MultiLine" /></p>
    <asp:Button ID="btn_add_target" runat="server" Text="添加目标" OnClick="btn_add_target_Click" />
</ContentTemplate>
</asp:UpdatePanel>
</td></tr></table>
</asp:Content>
