<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="worklog.worklog.Plan_Category" Title="计划分类" %>
<%@ Register TagPrefix="uc" TagName="plan" Src="~/usercontrols/plan.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:plan ID="plan1" runat="server" CurrentIndex="1" />
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
    分类名称 <asp:TextBox ID="txt_catname" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_catname" ErrorMessage="请输入分类名称" ValidationGroup="add" />
    <asp:Button ID="addBigCat" runat="server" Text="添加分类" OnClick="addBigCat_Click" ValidationGroup="add" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="id" DataSourceID="SqlDataSource1" EmptyDataText="还没有计划分类">
        <Columns>
            <asp:CommandField ShowEditButton="true" ShowDeleteButton="true" EditText="编辑" DeleteText="删除" UpdateText="保存" CancelText="取消" />
            <asp:BoundField DataField="id" HeaderText="编号" ReadOnly="true" />
            <asp:BoundField DataField="catname" HeaderText="分类名称" />
            <asp:HyperLinkField Text="创建计划" NavigateUrl="plan_createplan.aspx" />
            <asp:TemplateField HeaderText="排序">
                <ItemTemplate><asp:TextBox ID="projOrderId" runat="server" Width="40" Text='<%# Eval("orderid") %>' /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Button ID="btnUpdateBigCatOrder" runat="server" Text="更新排序" OnClick="btnUpdateBigCatOrder_Click" />
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>" OnSelecting="SqlDataSource1_Selecting"
        SelectCommand="select id, catname, orderid from worklog_plancat where parentid=0 and uid=@uid order by orderid asc, id asc"
        UpdateCommand="update worklog_plancat set catname=@catname where id=@id"
        DeleteCommand="delete from worklog_plancat where id=@id">
        <SelectParameters><asp:Parameter Name="uid" Type="Int32" /></SelectParameters>
        <UpdateParameters><asp:Parameter Name="catname" /><asp:Parameter Name="id" Type="Int32" /></UpdateParameters>
        <DeleteParameters><asp:Parameter Name="id" Type="Int32" /></DeleteParameters>
    </asp:SqlDataSource>
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
