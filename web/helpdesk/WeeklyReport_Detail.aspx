<%@ Page Language="C#" MasterPageFile="~/worklog/worklog.master" Inherits="helpdesk.helpdesk.WeeklyReport_Detail" Title="报告" %>
<asp:Content ContentPlaceHolderID="head" runat="server">
<style>.process0 { width: 200px; height: 10px; background: #eee; } .process100 { height: 10px; background: #5a5; }</style>
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<table>
    <tr><td>类型</td><td><asp:Label ID="lbl_types" runat="server" /></td></tr>
    <tr><td>主题</td><td><asp:Label ID="lbl_subject" runat="server" /></td></tr>
    <tr><td>报告时间</td><td><asp:Label ID="lbl_reportstart" runat="server" /> ~ <asp:Label ID="lbl_reportend" runat="server" /></td></tr>
    <tr><td>工作要点</td><td><table>
        <asp:Repeater ID="rpt_report" runat="server"><ItemTemplate>
            <tr><td><%# HttpUtility.HtmlEncode(Eval("contents").ToString()) %></td><td><%# GetProcess(Eval("per")) %></td><td><%# HttpUtility.HtmlEncode(Eval("per").ToString()) %>%</td></tr>
        </ItemTemplate></asp:Repeater>
    </table></td></tr>
    <tr><td>工作总结</td><td><asp:Label ID="lbl_contents" runat="server" /></td></tr>
    <tr><td>计划时间</td><td><asp:Label ID="lbl_planstart" runat="server" /> ~ <asp:Label ID="lbl_planend" runat="server" /></td></tr>
    <tr><td>计划要点</td><td><table>
        <asp:Repeater ID="rpt_plan" runat="server"><ItemTemplate>
            <tr><td><%# HttpUtility.HtmlEncode(Eval("contents").ToString()) %></td></tr>
        </ItemTemplate></asp:Repeater>
    </table></td></tr>
</table>
</asp:Content>
