<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="worklog.worklog.Task_I_Asign" Title="我分配的任务" %>
<%@ Register TagPrefix="uc" TagName="task" Src="~/usercontrols/task.ascx" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script src="../js/worklog.js"></script><script>$(InitClick);</script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:task ID="taskmenu" runat="server" CurrentIndex="1" />
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<input type="hidden" id="hf_ids" name="hf_ids" />
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
    <asp:TextBox ID="txt_searchKey" runat="server" /> <asp:Button ID="btn_search" runat="server" Text="搜索" OnClick="btn_search_Click" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="UpdatePanel3" runat="server"><ContentTemplate>
    <asp:LinkButton ID="lb_all" runat="server" Text="全部" OnClick="FillData" CommandArgument="" />
    <asp:LinkButton ID="lb_finished" runat="server" Text="已完成" OnClick="FillData" CommandArgument="finished" />
    <asp:LinkButton ID="lb_unfinished" runat="server" Text="未完成" OnClick="FillData" CommandArgument="unfinished" />
    <asp:LinkButton ID="lb_pause" runat="server" Text="暂停" OnClick="FillData" CommandArgument="pause" />
    <asp:LinkButton ID="lb_pending" runat="server" Text="待定" OnClick="FillData" CommandArgument="pending" />
    <asp:LinkButton ID="lb_cancel" runat="server" Text="取消" OnClick="FillData" CommandArgument="cancel" />
    <asp:LinkButton ID="lb_waitforconfirm" runat="server" Text="待确认" OnClick="FillData" CommandArgument="waitforconfirm" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="UpdatePanel4" runat="server"><ContentTemplate>
    选中的任务:
    <asp:LinkButton ID="lb_deletes" runat="server" Text="删除" OnClick="lb_deletes_Click" OnClientClick="return confirm('确定删除选中的任务吗?');" />
    设为 <asp:LinkButton ID="lb_change_finished" runat="server" Text="已完成" OnClick="ChangeStatus" CommandArgument="finished" />
    <asp:LinkButton ID="lb_change_unfinished" runat="server" Text="未完成" OnClick="ChangeStatus" CommandArgument="unfinished" />
    <asp:LinkButton ID="lb_change_pause" runat="server" Text="暂停" OnClick="ChangeStatus" CommandArgument="pause" />
    <asp:LinkButton ID="lb_change_pending" runat="server" Text="待定" OnClick="ChangeStatus" CommandArgument="pending" />
    <asp:LinkButton ID="lb_change_cancel" runat="server" Text="取消" OnClick="ChangeStatus" CommandArgument="cancel" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:ListView ID="lv_task" runat="server" DataSourceID="SqlDataSource1" OnItemDataBound="lv_task_ItemDataBound">
        <LayoutTemplate><table class="list"><tr><th></th><th>任务</th><th>分配给</th><th>开始</th><th>结束</th><th>完成%</th><th>优先级</th><th>状态</th><th></th></tr><tr runat="server" id="itemPlaceholder" /></table></LayoutTemplate>
        <ItemTemplate><tr><td><input type="checkbox" class="chk" value="<%# Eval("tid") %>" /></td>
            <td><a href="Task_Detail.aspx?tid=<%# Eval("tid") %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("subject"))) %></a><%# Eval("isclose").ToString() == "1" ? " (已关闭)" : "" %></td>
            <td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("assignto"))) %></td>
            <td><%# WorklogHelper.FormatDt(Eval("begintime")) %></td><td><%# WorklogHelper.FormatDt(Eval("endtime")) %></td>
            <td><%# Eval("per") %></td><td><%# Eval("priority") %></td>
            <td><asp:Label ID="lbl_status" runat="server" /></td><td><asp:Label ID="lt_timeout" runat="server" /></td></tr></ItemTemplate>
        <EmptyDataTemplate>没有任务</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_task" PageSize="20"><Fields><asp:NumericPagerField /></Fields></asp:DataPager>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>" OnSelecting="SqlDataSource1_Selecting"
        SelectCommand="select * from worklog_tasks where uid=@uid and (@status='' or status=@status) and subject like N'%'+@key+N'%' order by tid desc">
        <SelectParameters>
            <asp:Parameter Name="uid" Type="Int32" />
            <asp:Parameter Name="status" DefaultValue="" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="key" ControlID="txt_searchKey" PropertyName="Text" ConvertEmptyStringToNull="false" />
        </SelectParameters>
    </asp:SqlDataSource>
</ContentTemplate>
</asp:UpdatePanel>
<asp:UpdatePanel ID="UpdatePanel5" runat="server"><ContentTemplate>
    <h4>分配任务</h4>
    <p>任务 <asp:TextBox ID="txt_subject" runat="server" Width="300" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_subject" ErrorMessage="请输入任务" ValidationGroup="add" /></p>
    <p>日志分类 <asp:TextBox ID="txt_attr" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txt_attr" ErrorMessage="请输入日志分类" ValidationGroup="add" /></p>
    <p>开始 <asp:TextBox ID="txt_from" runat="server" /> 结束 <asp:TextBox ID="txt_to" runat="server" /> 完成% <asp:TextBox ID="txt_per" runat="server" Width="40" /></p>
    <p>优先级 <asp:DropDownList ID="ddl_priority" runat="server"><asp:ListItem>普通</asp:ListItem><asp:ListItem>重要</asp:ListItem><asp:ListItem>紧急</asp:ListItem></asp:DropDownList>
        工时 <asp:TextBox ID="txt_during" runat="server" Width="40" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txt_during" ErrorMessage="请输入工时" ValidationGroup="add" /></p>
    <p>范围 <asp:TextBox ID="txt_rang" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txt_rang" ErrorMessage="请输入范围" ValidationGroup="add" /></p>
    <p>分配给(姓名,以分号分隔) <asp:TextBox ID="txt_assignuser" runat="server" Width="300" /></p>
    <asp:LinkButton ID="lb_addtask" runat="server" Text="分配任务" OnClick="lb_addtask_Click" ValidationGroup="add" />
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
