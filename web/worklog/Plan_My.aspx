<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="worklog.worklog.Plan_My" Title="我的计划" %>
<%@ Register TagPrefix="uc" TagName="plan" Src="~/usercontrols/plan.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:plan ID="plan1" runat="server" CurrentIndex="0" />
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<table><tr><td valign="top">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:ListBox ID="lb_lists" runat="server" Rows="15" Width="160px" AutoPostBack="true" />
</ContentTemplate></asp:UpdatePanel>
</td><td valign="top">
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" DataSourceID="SqlDataSource1" EmptyDataText="此分类下还没有计划">
        <Columns>
            <asp:HyperLinkField DataTextField="catname" DataNavigateUrlFields="id" DataNavigateUrlFormatString="Plan_Milestone.aspx?id={0}" HeaderText="计划" />
            <asp:HyperLinkField Text="修改" DataNavigateUrlFields="id" DataNavigateUrlFormatString="plan_createplan.aspx?id={0}" />
            <asp:TemplateField HeaderText="启用">
                <ItemTemplate><asp:ImageButton ID="ib_status" runat="server" OnClick="lb_changestatus_Click" CommandArgument='<%# Eval("disabled") %>' CommandName='<%# Eval("id") %>' ImageUrl='<%# "images/" + Eval("disabled") + ".gif" %>' AlternateText='<%# Eval("disabled").ToString() == "1" ? "已禁用" : "已启用" %>' /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>" OnSelecting="SqlDataSource1_Selecting"
        SelectCommand="select id, catname, disabled from worklog_plancat where uid=@uid and parentid=@parentid order by orderid asc, id desc">
        <SelectParameters>
            <asp:Parameter Name="uid" Type="Int32" />
            <asp:ControlParameter Name="parentid" ControlID="lb_lists" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
    </asp:SqlDataSource>
</ContentTemplate>
</asp:UpdatePanel>
</td></tr></table>
</asp:Content>
