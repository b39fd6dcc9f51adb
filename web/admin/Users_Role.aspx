<%@ Page Title="角色" Language="C#" MasterPageFile="Admin.master" Inherits="Vote.Admin.Users_Role" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p>角色名 <asp:TextBox ID="txt_catname" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_catname" ErrorMessage="请输入角色名" />
    <asp:Button ID="btn_add" runat="server" Text="添加" OnClick="btn_add_Click" />
    <asp:LinkButton ID="lb_delete" runat="server" CausesValidation="false" OnClientClick="setids('cb_id'); return confirm('确定删除选中的角色?');" OnClick="lb_delete_Click">删除</asp:LinkButton>
    <input type="hidden" id="hf_ids" name="hf_ids" /></p>
<asp:GridView ID="RoleList" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false">
    <Columns>
        <asp:TemplateField><ItemTemplate><input type="checkbox" name="cb_id" value="<%# Eval("id") %>" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="rolename" HeaderText="角色" />
        <asp:HyperLinkField DataNavigateUrlFields="rolename" DataNavigateUrlFormatString="Users_Query.aspx?t=role&name={0}" Text="成员" />
    </Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
    SelectCommand="select id, rolename, issystem from users_roles order by id asc" />
</asp:Content>
