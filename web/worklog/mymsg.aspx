<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.Worklog.mymsg" Title="我的消息" %>
<asp:Content ContentPlaceHolderID="head" runat="server">
    <script src="../js/worklog.js"></script>
    <script>$(function () { $.get('ajax/ajax_setread.aspx'); });</script>
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>我的消息</h2>
    <input type="hidden" id="hf_ids" name="hf_ids" />
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>" OnSelecting="SqlDataSource1_Selecting"
        SelectCommand="select m.id, m.subject, m.content, m.isread, m.senddate, u.displayname from worklog_msg m left join users_users u on m.fromid=u.uid where m.toid=@toid order by m.id desc">
        <SelectParameters><asp:Parameter Name="toid" Type="Int32" /></SelectParameters>
    </asp:SqlDataSource>
    <asp:ListView ID="ListView1" runat="server" DataSourceID="SqlDataSource1">
        <LayoutTemplate>
            <table class="msg">
                <tr><th></th><th>标题</th><th>内容</th><th>发送人</th><th>时间</th></tr>
                <tr id="itemPlaceholder" runat="server" />
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr<%# GetStyle(Eval("id"), Eval("isread")) %>>
                <td><input type="checkbox" name="cb_id" value="<%# Eval("id") %>" /></td>
                <td><%# Eval("subject") %></td>
                <td><%# Eval("content") %></td>
                <td><%# Eval("displayname") %></td>
                <td><%# Eval("senddate") %></td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate><p>没有消息。</p></EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="ListView1" PageSize="20">
        <Fields><asp:NextPreviousPagerField ButtonType="Link" /></Fields>
    </asp:DataPager>
    <asp:Button ID="Button1" runat="server" Text="删除选中" OnClick="Button1_Click" OnClientClick="return setids('cb_id');" />
</asp:Content>
