<%@ Page Language="C#" MasterPageFile="~/worklog/worklog.master" Inherits="helpdesk.helpdesk.WeeklyReport_New" Title="写报告" %>
<%@ Register Src="~/usercontrols/WeeklyReportNav.ascx" TagName="WeeklyReportNav" TagPrefix="uc1" %>
<%@ Register Src="HtmlEdit.ascx" TagName="HtmlEdit" TagPrefix="uc1" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script src="../js/worklog.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc1:WeeklyReportNav ID="WeeklyReportNav1" runat="server" CurrentIndex="1" />
<table>
    <tr><td>类型</td><td><asp:DropDownList ID="ddl_types" runat="server" onchange="GetReportDate(this)">
        <asp:ListItem>周报</asp:ListItem><asp:ListItem>月报</asp:ListItem><asp:ListItem>季报</asp:ListItem><asp:ListItem>年报</asp:ListItem>
    </asp:DropDownList></td></tr>
    <tr><td>主题</td><td><asp:TextBox ID="txt_subject" runat="server" Width="400" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="txt_subject" ErrorMessage="请输入主题" /></td></tr>
    <tr><td>报告时间</td><td><asp:TextBox ID="txt_reportstart" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_reportstart" ErrorMessage="*" /> ~
        <asp:TextBox ID="txt_reportend" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txt_reportend" ErrorMessage="*" /></td></tr>
    <tr><td>工作要点</td><td><table id="tb_report">
        <tr><td><input type="text" name="report" /></td><td><select name="per"><option value="0">0%</option><option value="10">10%</option><option value="20">20%</option><option value="30">30%</option><option value="40">40%</option><option value="50">50%</option><option value="60">60%</option><option value="70">70%</option><option value="80">80%</option><option value="90">90%</option><option value="100">100%</option></select></td></tr>
        <asp:Literal ID="_lt_worklog" runat="server" />
    </table><a href="javascript:AddRow('tb_report')">添加一行</a></td></tr>
    <tr><td>工作总结</td><td><uc1:HtmlEdit ID="txt_contents" runat="server" /></td></tr>
    <tr><td>计划时间</td><td><asp:TextBox ID="txt_planstart" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txt_planstart" ErrorMessage="*" /> ~
        <asp:TextBox ID="txt_planend" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txt_planend" ErrorMessage="*" /></td></tr>
    <tr><td>计划要点</td><td><table id="tb_plan">
        <tr><td><input type="text" name="plan" /></td></tr>
    </table><a href="javascript:AddRow('tb_plan')">添加一行</a></td></tr>
    <tr><td></td><td><asp:Button ID="btnSubmit" runat="server" Text="提交" OnClick="btnSubmit_Click" /></td></tr>
</table>
<script>$(function () { if ($('[id$=txt_reportstart]').val() == '') GetReportDate($('[id$=ddl_types]')[0]); });</script>
</asp:Content>
