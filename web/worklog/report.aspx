<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.worklog.Report" %>
<%@ Register Src="~/usercontrols/Logs.ascx" TagPrefix="uc" TagName="Logs" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:Logs ID="log1" runat="server" CurrentIndex="6" />
<asp:HiddenField ID="hf_bigfilter" runat="server" />
<table><tr>
<td style="vertical-align:top"><asp:ListBox ID="lb_lists" runat="server" AutoPostBack="true" OnSelectedIndexChanged="lb_lists_SelectedIndexChanged" Rows="20" /></td>
<td style="vertical-align:top">
<p><asp:DropDownList ID="ddl_year" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_year_SelectedIndexChanged" /> 年
    <asp:DropDownList ID="ddl_month" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_month_SelectedIndexChanged" /> 月
    周开始 <asp:Label ID="lbl_dt" runat="server" /></p>
<asp:Panel ID="ph_month" runat="server">
    <asp:LinkButton ID="lb_w0" runat="server" OnClick="lb_w_Click" />
    <asp:LinkButton ID="lb_w1" runat="server" OnClick="lb_w_Click" />
    <asp:LinkButton ID="lb_w2" runat="server" OnClick="lb_w_Click" />
    <asp:LinkButton ID="lb_w3" runat="server" OnClick="lb_w_Click" />
    <asp:LinkButton ID="lb_w4" runat="server" OnClick="lb_w_Click" />
    <asp:LinkButton ID="lb_w5" runat="server" OnClick="lb_w_Click" />
</asp:Panel>
<asp:DataList ID="dl_cat" runat="server">
    <ItemTemplate>
        <h4><%# Eval("catname") %></h4>
        <asp:Repeater ID="rpt_detail" runat="server" DataSource='<%# GetDetail(Eval("id")) %>'>
            <HeaderTemplate><table></HeaderTemplate>
            <ItemTemplate><tr><td><%# Eval("description") %></td><td><%# Eval("username") %></td><td><%# Eval("during") %></td></tr></ItemTemplate>
            <FooterTemplate></table></FooterTemplate>
        </asp:Repeater>
    </ItemTemplate>
</asp:DataList>
</td></tr></table>
</asp:Content>
