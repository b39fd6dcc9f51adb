<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.worklog.Kpi" Title="任务绩点" %>
<%@ Register TagPrefix="uc" TagName="Rpt" Src="~/usercontrols/Rpt.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:Rpt ID="Rpt1" runat="server" CurrentIndex="4" />
<div class="months">
    <asp:DropDownList ID="ddl_year" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_year_SelectedIndexChanged" />
    <asp:PlaceHolder ID="ph_month" runat="server"><asp:LinkButton ID="lb_m1" runat="server" CommandArgument="1" OnClick="lbm_click" Text="1月" /><asp:LinkButton ID="lb_m2" runat="server" CommandArgument="2" OnClick="lbm_click" Text="2月" /><asp:LinkButton ID="lb_m3" runat="server" CommandArgument="3" OnClick="lbm_click" Text="3月" /><asp:LinkButton ID="lb_m4" runat="server" CommandArgument="4" OnClick="lbm_click" Text="4月" /><asp:LinkButton ID="lb_m5" runat="server" CommandArgument="5" OnClick="lbm_click" Text="5月" /><asp:LinkButton ID="lb_m6" runat="server" CommandArgument="6" OnClick="lbm_click" Text="6月" /><asp:LinkButton ID="lb_m7" runat="server" CommandArgument="7" OnClick="lbm_click" Text="7月" /><asp:LinkButton ID="lb_m8" runat="server" CommandArgument="8" OnClick="lbm_click" Text="8月" /><asp:LinkButton ID="lb_m9" runat="server" CommandArgument="9" OnClick="lbm_click" Text="9月" /><asp:LinkButton ID="lb_m10" runat="server" CommandArgument="10" OnClick="lbm_click" Text="10月" /><asp:LinkButton ID="lb_m11" runat="server" CommandArgument="11" OnClick="lbm_click" Text="11月" /><asp:LinkButton ID="lb_m12" runat="server" CommandArgument="12" OnClick="lbm_click" Text="12月" /></asp:PlaceHolder>
</div>
<asp:GridView ID="gv_points" runat="server" AutoGenerateColumns="false" EmptyDataText="本月没有分配的任务">
    <Columns>
        <asp:BoundField DataField="uid" HeaderText="编号" />
        <asp:BoundField DataField="username" HeaderText="姓名" />
        <asp:BoundField DataField="c" HeaderText="任务数" />
        <asp:BoundField DataField="point" HeaderText="绩点" />
    </Columns>
</asp:GridView>
</asp:Content>
