<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.worklog.Stat_Report" Title="我的统计" %>
<%@ Register TagPrefix="uc" TagName="Stat" Src="~/usercontrols/Stat.ascx" %>
<%@ Register TagPrefix="uc" TagName="basicuserinfo" Src="~/usercontrols/basicuserinfo.ascx" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script src="../js/worklog.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:Stat ID="Rpt1" runat="server" CurrentIndex="0" />
<uc:basicuserinfo ID="basicuserinfo1" runat="server" />
<div class="years"><asp:PlaceHolder ID="ph_year" runat="server"><asp:LinkButton ID="lb_m1" runat="server" CommandArgument="-7" OnClick="lby_click" /><asp:LinkButton ID="lb_m2" runat="server" CommandArgument="-6" OnClick="lby_click" /><asp:LinkButton ID="lb_m3" runat="server" CommandArgument="-5" OnClick="lby_click" /><asp:LinkButton ID="lb_m4" runat="server" CommandArgument="-4" OnClick="lby_click" /><asp:LinkButton ID="lb_m5" runat="server" CommandArgument="-3" OnClick="lby_click" /><asp:LinkButton ID="lb_m6" runat="server" CommandArgument="-2" OnClick="lby_click" /><asp:LinkButton ID="lb_m7" runat="server" CommandArgument="-1" OnClick="lby_click" /><asp:LinkButton ID="lb_m8" runat="server" CommandArgument="0" OnClick="lby_click" /></asp:PlaceHolder></div>
<asp:Label ID="lbl_data" runat="server" />
<div id="chart"></div>
<script>drawChart('chart', data);</script>
<asp:Label ID="Label1" runat="server" />
<asp:Label ID="lbl_month" runat="server" />
</asp:Content>
