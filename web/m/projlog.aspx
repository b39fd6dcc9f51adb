<%@ Page Language="C#" MasterPageFile="m.master" Inherits="Worklog.m.ProjLog" Title="项目日志" %>
<%@ Register Src="~/usercontrols/Casddl.ascx" TagPrefix="uc" TagName="Casddl" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <uc:Casddl ID="casddl1" runat="server" />
            <asp:RadioButtonList ID="rbl_date" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                <asp:ListItem Value="week1" Selected="True">一周</asp:ListItem><asp:ListItem Value="week2">两周</asp:ListItem><asp:ListItem Value="month">一月</asp:ListItem></asp:RadioButtonList>
            <asp:RadioButtonList ID="rbl_order" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                <asp:ListItem Value="desc" Selected="True">倒序</asp:ListItem><asp:ListItem Value="asc">顺序</asp:ListItem></asp:RadioButtonList>
            <asp:Button ID="Search" runat="server" Text="查询" OnClick="Search_Click" />
            <asp:Repeater ID="rpt_entrylist" runat="server">
                <ItemTemplate>
                    <h4><%# Eval("projectname") %> / <%# Eval("catname") %></h4>
                    <asp:Repeater runat="server" DataSource='<%# GetEntryFromCatid(Eval("catid")) %>'>
                        <ItemTemplate><p><%# ++i %>. <%# Eval("entrydate", "{0:yyyy-MM-dd}") %> <%# Eval("username") %>: <%# Eval("description") %> <%# Eval("attach") %></p></ItemTemplate>
                    </asp:Repeater>
                </ItemTemplate>
            </asp:Repeater>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
