<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.Worklog.project" Title="项目日志" %>
<%@ Register TagPrefix="uc" TagName="proj" Src="~/usercontrols/proj.ascx" %>
<%@ Register TagPrefix="uc" TagName="Casddl" Src="~/usercontrols/Casddl.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:proj ID="proj1" runat="server" CurrentIndex="2" />
<div>
    项目 <uc:Casddl ID="casddl1" runat="server" OnCasChanged="Casddl_changed" />
    从 <asp:TextBox ID="txt_start" runat="server" Width="90px" /> 到 <asp:TextBox ID="txt_end" runat="server" Width="90px" />
    姓名 <asp:TextBox ID="txt_username" runat="server" Width="90px" />
    <asp:Button ID="Button1" runat="server" Text="查询" OnClick="Button1_Click" />
</div>
<asp:Repeater ID="rpt_entrylist" runat="server" OnItemDataBound="rpt_entrylist_ItemDataBound">
    <ItemTemplate>
        <h3><%# Server.HtmlEncode(Eval("projectname").ToString()) %> / <%# Server.HtmlEncode(Eval("catname").ToString()) %></h3>
        <table>
            <tr><th>日期</th><th>姓名</th><th>工时</th><th>状态</th><th>内容</th></tr>
            <asp:Repeater ID="rpt_entry" runat="server" DataSource='<%# GetEntryFromCatid(Eval("catid")) %>'>
                <ItemTemplate><tr><td><%# Eval("entrydate", "{0:yyyy-MM-dd}") %></td><td><%# Server.HtmlEncode(Eval("username").ToString()) %></td><td><%# Eval("during") %></td><td><%# Server.HtmlEncode(Eval("status").ToString()) %></td><td><%# Server.HtmlEncode(Eval("description").ToString()) %></td></tr></ItemTemplate>
            </asp:Repeater>
        </table>
    </ItemTemplate>
</asp:Repeater>
</asp:Content>
