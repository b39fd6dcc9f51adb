<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.Worklog.mylog_listview" %>
<%@ Register Src="~/usercontrols/Rpt.ascx" TagPrefix="uc" TagName="Rpt" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<uc:Rpt ID="rpt1" runat="server" CurrentIndex="1" />
<table><tr><td style="vertical-align:top">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <p>年份 <asp:DropDownList ID="ddl_year" runat="server" /></p>
    <asp:Repeater ID="rpt_momth" runat="server" OnItemDataBound="rpt_momth_ItemDataBound" OnItemCommand="rpt_momth_ItemCommand">
        <ItemTemplate>
            <asp:PlaceHolder ID="ph_month" runat="server">
                <div id="div_month" runat="server"><asp:LinkButton ID="lb_month" runat="server" /></div>
                <ul id="ul_week" runat="server" style="display:none">
                <li id="li_week1" runat="server" visible="false"><asp:LinkButton ID="lb_week1" runat="server" /></li>
                <li id="li_week2" runat="server" visible="false"><asp:LinkButton ID="lb_week2" runat="server" /></li>
                <li id="li_week3" runat="server" visible="false"><asp:LinkButton ID="lb_week3" runat="server" /></li>
                <li id="li_week4" runat="server" visible="false"><asp:LinkButton ID="lb_week4" runat="server" /></li>
                <li id="li_week5" runat="server" visible="false"><asp:LinkButton ID="lb_week5" runat="server" /></li>
                <li id="li_week6" runat="server" visible="false"><asp:LinkButton ID="lb_week6" runat="server" /></li>
                </ul>
            </asp:PlaceHolder>
            <asp:PlaceHolder ID="ph_season" runat="server"><div id="div_season" runat="server"><asp:LinkButton ID="lb_season" runat="server" /></div></asp:PlaceHolder>
            <asp:PlaceHolder ID="ph_halfyear" runat="server"><div id="div_halfyear" runat="server"><asp:LinkButton ID="lb_halfyear" runat="server" /></div></asp:PlaceHolder>
            <asp:PlaceHolder ID="ph_endyear" runat="server"><div id="div_endyear" runat="server"><asp:LinkButton ID="lb_endyear" runat="server" /></div></asp:PlaceHolder>
        </ItemTemplate>
    </asp:Repeater>
</ContentTemplate></asp:UpdatePanel>
</td><td style="vertical-align:top">
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
    <h3><asp:Label ID="lbl_title" runat="server" /></h3>
    <p><asp:Label ID="lbl_tip1" runat="server" />工作要点<br /><asp:TextBox ID="txt_keypoint" runat="server" TextMode="MultiLine" Rows="5" Columns="70" /></p>
    <p><asp:Label ID="lbl_tip2" runat="server" />工作总结<br /><asp:TextBox ID="txt_summary" runat="server" TextMode="MultiLine" Rows="5" Columns="70" /></p>
    <p><asp:Label ID="lbl_tip3" runat="server" />工作计划<br /><asp:TextBox ID="txt_plan" runat="server" TextMode="MultiLine" Rows="5" Columns="70" /></p>
    <p><asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
        <asp:Button ID="btnDel" runat="server" Text="删除" OnClick="btnDel_Click" OnClientClick="return confirm('确定删除吗？');" /></p>
</ContentTemplate></asp:UpdatePanel>
</td></tr></table>
</asp:Content>
