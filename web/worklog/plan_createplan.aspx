<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="worklog.worklog.Plan_Createplan" Title="创建计划" %>
<%@ Register TagPrefix="uc" TagName="plan" Src="~/usercontrols/plan.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:plan ID="plan1" runat="server" CurrentIndex="2" />
<p>计划分类 <asp:DropDownList ID="ddl_bigcat" runat="server" /></p>
<p>计划名称 <asp:TextBox ID="txt_planname" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_planname" ErrorMessage="请输入计划名称" /></p>
<p><asp:CheckBox ID="cb_disable" runat="server" Text="禁用" /></p>
<p><asp:LinkButton ID="lb_addPlan" runat="server" Text="创建计划" OnClick="lb_addPlan_Click" />
    <asp:LinkButton ID="lb_updatePlan" runat="server" Text="保存计划" Visible="false" OnClick="lb_updatePlan_Click" /></p>
<asp:Panel ID="cont" runat="server" Visible="false">
    <h3>共享给</h3>
    <a href="addlotuser.aspx?page=plan_createplan&planid=<%=id %>&t=r" onclick="window.open(this.href,'addlotuser','width=600,height=450');return false;">添加只读用户</a>
    <a href="addlotuser.aspx?page=plan_createplan&planid=<%=id %>&t=w" onclick="window.open(this.href,'addlotuser','width=600,height=450');return false;">添加读写用户</a>
    <asp:ListView ID="lv_member" runat="server" DataSourceID="SqlDataSource1">
        <LayoutTemplate><table><tr><th>姓名</th><th>部门</th><th>权限</th></tr><tr runat="server" id="itemPlaceholder" /></table></LayoutTemplate>
        <ItemTemplate><tr><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("displayname"))) %></td><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("department"))) %></td><td><%# Eval("types") %></td></tr></ItemTemplate>
        <EmptyDataTemplate>还没有共享给任何人</EmptyDataTemplate>
    </asp:ListView>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
        SelectCommand="select users_users.uid, displayname, department, types from worklog_plan_sec inner join users_users on worklog_plan_sec.uid=users_users.uid where planid=@id order by displayname">
        <SelectParameters><asp:QueryStringParameter Name="id" QueryStringField="id" Type="Int32" /></SelectParameters>
    </asp:SqlDataSource>
</asp:Panel>
</asp:Content>
