<%@ Page Title="文件管理" Language="C#" MasterPageFile="Admin.master" Inherits="Vote.Admin.File_Mgr" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p>根目录 <asp:Label ID="lb_root" runat="server" /> 当前 <asp:Label ID="lbl_currentpath" runat="server" /></p>
<table><tr><td valign="top">
    <asp:TreeView ID="tvFolders" runat="server" OnTreeNodePopulate="PopulateNode" OnSelectedNodeChanged="TvFolders_SelectedNodeChanged" />
</td><td valign="top">
    <asp:GridView ID="gvFolderItems" runat="server" AutoGenerateColumns="false" OnRowDataBound="GvFolderItems_RowDataBound" OnRowCommand="GvFolderItems_RowCommand">
        <Columns>
            <asp:TemplateField HeaderText="名称">
                <ItemTemplate>
                    <asp:ImageButton ID="btnItemIcon" runat="server" CommandArgument='<%# Eval("Name") %>' />
                    <asp:LinkButton ID="btnItemName" runat="server" Text='<%# Eval("Name") %>' CommandArgument='<%# Eval("Name") %>' />
                    <asp:HiddenField ID="hf_isfolder" runat="server" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="大小"><ItemTemplate><asp:Label ID="lblSize" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:ImageButton ID="ib_edit" runat="server" ImageUrl="~/admin/icon/edit.gif" AlternateText="编辑" OnClientClick='<%# string.Format("window.open(\"File_Edit.aspx?f={0}\");return false;", Server.UrlEncode(lbl_currentpath.Text + "/" + Eval("Name"))) %>' />
                    <asp:ImageButton ID="ib_del" runat="server" ImageUrl="~/admin/icon/del.gif" AlternateText="删除" CommandName="DeleteFolder" CommandArgument='<%# Eval("Name") %>' OnClientClick="return confirm('确定删除?');" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</td></tr></table>
</asp:Content>
