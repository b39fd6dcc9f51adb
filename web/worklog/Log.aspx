<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="worklog.worklog.Log_My" EnableEventValidation="false" %>
<%@ Register Src="~/usercontrols/Logs.ascx" TagPrefix="uc" TagName="Logs" %>
<%@ Register Src="~/usercontrols/basicuserinfo.ascx" TagPrefix="uc" TagName="basicuserinfo" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="../js/worklog.js"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:Logs ID="log1" runat="server" CurrentIndex="0" />
<uc:basicuserinfo ID="basicuserinfo1" runat="server" />
<asp:Panel ID="pnl_add" runat="server">
<p>日期 <asp:TextBox ID="txt_logdate" runat="server" />
    <asp:RequiredFieldValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="txt_logdate" ErrorMessage="请输入日期" ValidationGroup="add" />
    用时 <asp:TextBox ID="txt_during" runat="server" Text="1" Columns="4" />
    <asp:RequiredFieldValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txt_during" ErrorMessage="请输入用时" ValidationGroup="add" />
    分类 <asp:TextBox ID="txt_catname" runat="server" Columns="10" />
    系统分类 <asp:TextBox ID="txt_syscat" runat="server" CssClass="txt_syscat" Columns="10" />
    <a id="a_setting" runat="server" href="dept_syscat.aspx">设置</a></p>
<ul class="syscat"><asp:Literal ID="lt_syscat" runat="server" /></ul>
<p>事项 <asp:TextBox ID="txt_description" runat="server" Columns="60" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_description" ErrorMessage="请输入事项" ValidationGroup="add" />
    <input type="hidden" id="hf_color" name="hf_color" value="#ffebcd" />
    <a href="#" onclick="return SetColor('#ffebcd', this)" style="background:#ffebcd">&nbsp;&nbsp;&nbsp;</a>
    <a href="#" onclick="return SetColor('#ff9999', this)" style="background:#ff9999">&nbsp;&nbsp;&nbsp;</a>
    <a href="#" onclick="return SetColor('#99cc99', this)" style="background:#99cc99">&nbsp;&nbsp;&nbsp;</a>
    <a href="#" onclick="return SetColor('#99ccff', this)" style="background:#99ccff">&nbsp;&nbsp;&nbsp;</a>
    <asp:CheckBox ID="cb_ispub" runat="server" Text="公开" />
    <asp:Button ID="AddEntry" runat="server" Text="添加" OnClick="AddEntry_Click" ValidationGroup="add" /></p>
</asp:Panel>
<p><input type="hidden" id="hf_ids" name="hf_ids" />
    <asp:LinkButton ID="lb_deletes" runat="server" Text="删除" OnClick="lb_deletes_click" OnClientClick="return setids('chk_id') && confirm('确定删除吗？');" />
    <asp:LinkButton ID="lb_top" runat="server" Text="置顶" CommandArgument="setTop" OnClick="lb_top_Click" OnClientClick="return setids('chk_id');" />
    <asp:LinkButton ID="lb_top2" runat="server" Text="取消置顶" CommandArgument="unTop" OnClick="lb_top_Click" OnClientClick="return setids('chk_id');" />
    <asp:LinkButton ID="lb_pub" runat="server" Text="公开" CommandArgument="setPub" OnClick="lb_pub_Click" OnClientClick="return setids('chk_id');" />
    <asp:LinkButton ID="lb_pub2" runat="server" Text="取消公开" CommandArgument="unPub" OnClick="lb_pub_Click" OnClientClick="return setids('chk_id');" />
    <asp:LinkButton ID="lb_mingtian" runat="server" Text="调到明天" OnClick="lb_mingtian_Click" OnClientClick="return setids('chk_id');" />
    <asp:LinkButton ID="lb_houtian" runat="server" Text="调到后天" OnClick="lb_houtian_Click" OnClientClick="return setids('chk_id');" />
    <asp:LinkButton ID="LinkButton1" runat="server" Text="提前一天" OnClick="lb_tiqian_Click" OnClientClick="return setids('chk_id');" />
    <asp:LinkButton ID="LinkButton2" runat="server" Text="推后一天" OnClick="lb_tuihou_Click" OnClientClick="return setids('chk_id');" /></p>
<p>从 <asp:TextBox ID="txt_from" runat="server" onchange="setdtcookie('cookielogdt1',this.value)" />
    到 <asp:TextBox ID="txt_end" runat="server" onchange="setdtcookie('cookielogdt2',this.value)" />
    关键字 <asp:TextBox ID="txt_key" runat="server" />
    <asp:Button ID="btn_search" runat="server" Text="查询" OnClick="btn_search_Click" />
    <asp:Button ID="btn_export" runat="server" Text="导出" OnClick="btn_export_click" /></p>
<asp:ListView ID="lv_logs" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="id" OnItemDeleted="lv_logs_ItemDeleted">
    <LayoutTemplate>
        <table><tr><th></th><th>日期</th><th>事项</th><th>用时</th><th>分类</th><th>系统分类</th><th>公开</th><th></th></tr>
        <tr id="itemPlaceholder" runat="server" /></table>
    </LayoutTemplate>
    <ItemTemplate>
        <tr style="background:<%# Eval("color") %>">
            <td><input type="checkbox" name="chk_id" value="<%# Eval("id") %>" /></td>
            <td><%# FormatDt(Eval("logdate")) %></td>
            <td><%# Eval("istop").ToString()=="3" ? "[顶] " : "" %><%# Eval("name") %></td>
            <td><%# Eval("during") %></td>
            <td><%# Eval("catname") %></td>
            <td><%# Eval("syscat") %></td>
            <td><%# Eval("ispub").ToString()=="1" ? "公开" : "" %></td>
            <td><asp:LinkButton ID="lb_del" runat="server" CommandName="Delete" Text="删除" /></td>
        </tr>
    </ItemTemplate>
    <EmptyDataTemplate>没有工作事项</EmptyDataTemplate>
</asp:ListView>
<asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_logs" PageSize="30">
    <Fields><asp:NumericPagerField /></Fields>
</asp:DataPager>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>" CancelSelectOnNullParameter="false"
    OnSelecting="SqlDataSource1_Selecting"
    SelectCommand="select * from worklog_list where uid=@uid and (@from is null or logdate>=@from) and (@end is null or logdate<=@end) and (@key is null or name like '%'+@key+'%') order by istop desc, logdate desc, id desc"
    DeleteCommand="delete from worklog_list where id=@id">
    <SelectParameters>
        <asp:Parameter Name="uid" Type="Int32" />
        <asp:ControlParameter Name="from" ControlID="txt_from" PropertyName="Text" />
        <asp:ControlParameter Name="end" ControlID="txt_end" PropertyName="Text" />
        <asp:ControlParameter Name="key" ControlID="txt_key" PropertyName="Text" />
    </SelectParameters>
    <DeleteParameters><asp:Parameter Name="id" Type="Int32" /></DeleteParameters>
</asp:SqlDataSource>
</asp:Content>
