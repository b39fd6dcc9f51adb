<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.worklog.Project_Log_Calendar" %>
<%@ Register Src="~/usercontrols/Logs.ascx" TagPrefix="uc" TagName="Logs" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="../js/worklog.js"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:Logs ID="log1" runat="server" CurrentIndex="5" />
<asp:HiddenField ID="hf_ismgr" runat="server" />
<asp:HiddenField ID="hf_dtfrom" runat="server" /><asp:HiddenField ID="hf_dtto" runat="server" />
<table><tr>
<td style="vertical-align:top"><asp:ListBox ID="lb_lists" runat="server" AutoPostBack="true" OnSelectedIndexChanged="lb_lists_SelectedIndexChanged" Rows="20" /></td>
<td style="vertical-align:top">
<p><asp:DropDownList ID="ddl_year" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_year_SelectedIndexChanged" /> 年
    <asp:PlaceHolder ID="ph_month" runat="server"><asp:LinkButton ID="lb_m1" runat="server" Text="1月" CommandArgument="1" OnClick="lbm_click" /><asp:LinkButton ID="lb_m2" runat="server" Text="2月" CommandArgument="2" OnClick="lbm_click" /><asp:LinkButton ID="lb_m3" runat="server" Text="3月" CommandArgument="3" OnClick="lbm_click" /><asp:LinkButton ID="lb_m4" runat="server" Text="4月" CommandArgument="4" OnClick="lbm_click" /><asp:LinkButton ID="lb_m5" runat="server" Text="5月" CommandArgument="5" OnClick="lbm_click" /><asp:LinkButton ID="lb_m6" runat="server" Text="6月" CommandArgument="6" OnClick="lbm_click" /><asp:LinkButton ID="lb_m7" runat="server" Text="7月" CommandArgument="7" OnClick="lbm_click" /><asp:LinkButton ID="lb_m8" runat="server" Text="8月" CommandArgument="8" OnClick="lbm_click" /><asp:LinkButton ID="lb_m9" runat="server" Text="9月" CommandArgument="9" OnClick="lbm_click" /><asp:LinkButton ID="lb_m10" runat="server" Text="10月" CommandArgument="10" OnClick="lbm_click" /><asp:LinkButton ID="lb_m11" runat="server" Text="11月" CommandArgument="11" OnClick="lbm_click" /><asp:LinkButton ID="lb_m12" runat="server" Text="12月" CommandArgument="12" OnClick="lbm_click" /></asp:PlaceHolder>
    <asp:HyperLink ID="hl_switch" runat="server" NavigateUrl="mate_log.aspx" Text="按日志查看" /></p>
<asp:Label ID="lbl_table" runat="server" />
</td></tr></table>
</asp:Content>
