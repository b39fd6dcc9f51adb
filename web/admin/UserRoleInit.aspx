<%@ Page Language="C#" MasterPageFile="AdMaster.master" Inherits="Book.Admin.Editroles" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:GridView ID="RoleList" runat="server" AutoGenerateColumns="false" DataKeyNames="id"
    OnRowEditing="RoleList_EditCommand" OnRowDataBound="RoleList_RowDataBound" OnRowUpdating="RoleList_RowUpdating"
    OnRowDeleting="RoleList_RowDeleting" OnRowCancelingEdit="RoleList_RowCancelingEdit">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="编号" ReadOnly="true" />
        <asp:BoundField DataField="rolename" HeaderText="角色" />
        <asp:BoundField DataField="issystem" HeaderText="系统角色" ReadOnly="true" />
        <asp:CommandField ShowEditButton="true" />
        <asp:CommandField ShowDeleteButton="true" />
    </Columns>
</asp:GridView>
<asp:Panel ID="pnlAddRole" runat="server">
    角色名 <asp:TextBox ID="txtNewRole" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtNewRole" ErrorMessage="请输入角色名" />
    <asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" />
</asp:Panel>
</asp:Content>
