<%@ Page Title="部门" Language="C#" MasterPageFile="Admin.master" Inherits="Dotnet.Admin.Users_Dept" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p>部门 <asp:TextBox ID="txt_catname" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_catname" ErrorMessage="请输入部门名称" />
    顺序 <asp:TextBox ID="txt_orderid" runat="server" Text="0" Width="40" />
    <asp:Button ID="btn_add" runat="server" Text="添加" OnClick="btn_add_Click" />
    <asp:LinkButton ID="lb_delete" runat="server" CausesValidation="false" OnClientClick="setids('cb_id'); return confirm('确定删除选中的部门?');" OnClick="lb_delete_Click">删除</asp:LinkButton>
    <asp:LinkButton ID="lb_update_order" runat="server" CausesValidation="false" OnClick="lb_update_order_Click">更新顺序</asp:LinkButton>
    <input type="hidden" id="hf_ids" name="hf_ids" /></p>
<asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false">
    <Columns>
        <asp:TemplateField><ItemTemplate><input type="checkbox" name="cb_id" value="<%# Eval("id") %>" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="catname" HeaderText="部门" />
        <asp:TemplateField HeaderText="顺序"><ItemTemplate>
            <asp:HiddenField ID="hf_id" runat="server" Value='<%# Eval("id") %>' />
            <asp:TextBox ID="txt_orderid" runat="server" Text='<%# Eval("orderid") %>' Width="40" />
        </ItemTemplate></asp:TemplateField>
        <asp:HyperLinkField DataNavigateUrlFields="catname" DataNavigateUrlFormatString="Users_Query.aspx?t=dept&name={0}" Text="成员" />
    </Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
    SelectCommand="select id, catname, orderid from users_dept order by orderid asc, id asc" />
</asp:Content>
