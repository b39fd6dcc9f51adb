<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.Worklog.kpitable" Title="团队工作报表" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<table class="kpiform"><tr>
    <td><asp:ListBox ID="ddl_listbox" runat="server" SelectionMode="Multiple" Rows="10" Width="220px" /></td>
    <td valign="top">
        从 <asp:TextBox ID="txt_from" runat="server" Width="90px" /> 到 <asp:TextBox ID="txt_end" runat="server" Width="90px" />
        <asp:RadioButtonList ID="ddl_types" runat="server" RepeatDirection="Horizontal">
            <asp:ListItem Value="day" Selected="True">按日</asp:ListItem>
            <asp:ListItem Value="people">按人</asp:ListItem>
            <asp:ListItem Value="kpi">工时排行</asp:ListItem>
        </asp:RadioButtonList>
        <asp:Button ID="btn_gen" runat="server" Text="生成报表" OnClick="btn_gen_Click" />
    </td>
</tr></table>
<asp:Panel ID="pnl_table" runat="server" Visible="false">
    <table class="listtable"><tr><th>日期</th><th>数量</th><th>工作事项</th><th>备注</th><th>签字</th></tr>
    <asp:Literal ID="lt_tr" runat="server" />
    </table>
</asp:Panel>
<asp:Panel ID="pnl_list" runat="server" Visible="false"><asp:Literal ID="lt_list" runat="server" /></asp:Panel>
<asp:Panel ID="pnl_kpi" runat="server" Visible="false">
    <asp:HiddenField ID="hf_during" runat="server" />
    <asp:GridView ID="gv_kpi" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="姓名" HeaderText="姓名" />
            <asp:BoundField DataField="时长" HeaderText="时长" />
            <asp:TemplateField HeaderText="比例"><ItemTemplate><div class="bar"<%# GetWidth(Eval("时长")) %>>&nbsp;</div></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Panel>
</asp:Content>
