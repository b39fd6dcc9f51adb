<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.worklog.Dept_SysCat" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>部门系统分类</h3>
<p>分类名称 <asp:TextBox ID="txt_catname" runat="server" /> <asp:Button ID="add" runat="server" Text="添加" OnClick="add_Click" />
    <asp:HiddenField ID="hf_dept" runat="server" /><asp:HiddenField ID="hf_uid" runat="server" /><asp:HiddenField ID="hf_displayname" runat="server" /></p>
<asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="id" AutoGenerateColumns="false" EmptyDataText="没有分类">
    <Columns>
        <asp:BoundField DataField="syscat" HeaderText="分类" />
        <asp:TemplateField HeaderText="状态">
            <ItemTemplate><%# Eval("enabled").ToString()=="1" ? "启用" : "停用" %></ItemTemplate>
            <EditItemTemplate>
                <asp:DropDownList ID="ddl_enabled" runat="server" SelectedValue='<%# Bind("enabled") %>'>
                    <asp:ListItem Value="1">启用</asp:ListItem><asp:ListItem Value="0">停用</asp:ListItem>
                </asp:DropDownList>
            </EditItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="cdisplayname" HeaderText="添加人" ReadOnly="true" />
        <asp:CommandField ShowEditButton="true" ShowDeleteButton="true" />
    </Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
    SelectCommand="select * from worklog_syscat where dept=@dept order by syscat"
    UpdateCommand="update worklog_syscat set syscat=@syscat, enabled=@enabled where id=@id"
    DeleteCommand="delete from worklog_syscat where id=@id">
    <SelectParameters><asp:ControlParameter Name="dept" ControlID="hf_dept" PropertyName="Value" /></SelectParameters>
    <UpdateParameters><asp:Parameter Name="syscat" /><asp:Parameter Name="enabled" Type="Int32" /><asp:Parameter Name="id" Type="Int32" /></UpdateParameters>
    <DeleteParameters><asp:Parameter Name="id" Type="Int32" /></DeleteParameters>
</asp:SqlDataSource>
</asp:Content>
