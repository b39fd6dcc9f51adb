<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.worklog.Mate_Log" %>
<%@ Register Src="~/usercontrols/Logs.ascx" TagPrefix="uc" TagName="Logs" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="../js/worklog.js"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:Logs ID="log1" runat="server" CurrentIndex="4" />
<asp:HiddenField ID="hf_ispc" runat="server" Value="1" />
<asp:HiddenField ID="hf_ismgr" runat="server" />
<table><tr>
<td style="vertical-align:top"><asp:ListBox ID="lv_proj" runat="server" AutoPostBack="true" OnSelectedIndexChanged="lv_proj_SelectedIndexChanged" Rows="20" /></td>
<td style="vertical-align:top">
<p>从 <asp:TextBox ID="txt_from" runat="server" /> 到 <asp:TextBox ID="txt_end" runat="server" />
    <asp:Button ID="btn_search" runat="server" Text="查询" OnClick="btn_search_Click" />
    <asp:Button ID="Button1" runat="server" Text="今天" CommandArgument="today" OnClick="btn_quick_Click" />
    <asp:Button ID="Button2" runat="server" Text="明天" CommandArgument="tommorrow" OnClick="btn_quick_Click" />
    <asp:Button ID="Button3" runat="server" Text="昨天" CommandArgument="yestoday" OnClick="btn_quick_Click" />
    <asp:Button ID="Button4" runat="server" Text="前一天" CommandArgument="prev" OnClick="btn_quick_Click" />
    <asp:Button ID="Button5" runat="server" Text="后一天" CommandArgument="next" OnClick="btn_quick_Click" /></p>
<asp:Label ID="lbl_logs" runat="server" />
</td></tr></table>
</asp:Content>
