<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.Worklog.Project_home" Title="我的项目" %>
<%@ Register TagPrefix="uc" TagName="proj" Src="~/usercontrols/proj.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:proj ID="proj1" runat="server" CurrentIndex="0" />
<a href="Project_Addedit.aspx">新建项目</a>
<asp:CheckBox ID="cb_showall" runat="server" Text="显示本部门的全部项目" AutoPostBack="true" OnCheckedChanged="cb_showall_CheckedChanged" />
<asp:GridView ID="gv_list" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" OnPageIndexChanging="gv_list_PageIndexChanging" EmptyDataText="没有项目">
    <Columns>
        <asp:BoundField DataField="projectname" HeaderText="项目名称" />
        <asp:BoundField DataField="mgrname" HeaderText="负责人" />
        <asp:BoundField DataField="username" HeaderText="创建人" />
        <asp:BoundField DataField="status" HeaderText="状态" />
        <asp:BoundField DataField="visible" HeaderText="可见" />
        <asp:BoundField DataField="rate" HeaderText="权重" />
        <asp:BoundField DataField="porder" HeaderText="排序" />
        <asp:TemplateField><ItemTemplate><%# GetProjectLink(Eval("uid"), Eval("mgrid"), Eval("id")) %></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
</asp:Content>
