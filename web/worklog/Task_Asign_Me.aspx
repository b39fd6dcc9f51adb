<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="worklog.worklog.Task_Asign_Me" Title="分配给我的任务" %>
<%@ Register TagPrefix="uc" TagName="task" Src="~/usercontrols/task.ascx" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script src="../js/worklog.js"></script><script>$(InitClick);</script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:task ID="taskmenu" runat="server" CurrentIndex="0" />
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<input type="hidden" id="hf_ids" name="hf_ids" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:TextBox ID="txt_searchKey" runat="server" /> <asp:Button ID="btn_search" runat="server" Text="搜索" OnClick="btn_search_Click" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
    <asp:LinkButton ID="lb_all" runat="server" Text="全部" OnClick="FillData" CommandArgument="" />
    <asp:LinkButton ID="lb_unfinished" runat="server" Text="未完成" OnClick="FillData" CommandArgument="unfinished" />
    <asp:LinkButton ID="lb_unread" runat="server" Text="未读" OnClick="FillData" CommandArgument="unread" />
    <asp:LinkButton ID="lb_process" runat="server" Text="未处理" OnClick="FillData" CommandArgument="unprocess" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="UpdatePanel3" runat="server"><ContentTemplate>
    选中的任务:
    <asp:LinkButton ID="lb_quick_process_finished" runat="server" Text="处理并完成" OnClick="changeStatus" CommandArgument="process_finished" />
    <asp:LinkButton ID="lb_quick_read" runat="server" Text="已读" OnClick="changeStatus" CommandArgument="read" />
    设为 <asp:LinkButton ID="lb_change_processed" runat="server" Text="已处理" OnClick="changeStatus" CommandArgument="processed" />
    <asp:LinkButton ID="lb_change_unprocessed" runat="server" Text="未处理" OnClick="changeStatus" CommandArgument="unprocessed" />
    <asp:LinkButton ID="lb_change_finished" runat="server" Text="已完成" OnClick="changeStatus" CommandArgument="finished" />
    <asp:LinkButton ID="lb_change_unfinished" runat="server" Text="未完成" OnClick="changeStatus" CommandArgument="unfinished" />
    <asp:LinkButton ID="lb_change_read" runat="server" Text="已读" OnClick="changeStatus" CommandArgument="read" />
    <asp:LinkButton ID="lb_change_unread" runat="server" Text="未读" OnClick="changeStatus" CommandArgument="unread" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="UpdatePanel4" runat="server"><ContentTemplate>
    <asp:ListView ID="lv_task" runat="server" DataSourceID="SqlDataSource1" OnItemDataBound="lv_task_ItemDataBound">
        <LayoutTemplate><table class="list"><tr><th></th><th>任务</th><th>分配人</th><th>结束</th><th>优先级</th><th>已读</th><th>已处理</th><th>状态</th><th></th></tr><tr runat="server" id="itemPlaceholder" /></table></LayoutTemplate>
        <ItemTemplate><tr><td><input type="checkbox" class="chk" value="<%# Eval("tid") %>" /></td>
            <td><a href="Task_Detail.aspx?tid=<%# Eval("tid") %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("subject"))) %></a></td>
            <td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("username"))) %></td>
            <td><%# WorklogHelper.FormatDt(Eval("endtime")) %></td><td><%# Eval("priority") %></td>
            <td><%# Eval("isread").ToString() == "1" ? "已读" : "未读" %></td><td><%# Eval("isprocess").ToString() == "1" ? "已处理" : "未处理" %></td>
            <td><asp:Label ID="lbl_status" runat="server" Text='<%# Eval("status") %>' /></td><td><asp:Label ID="lt_timeout" runat="server" /></td></tr></ItemTemplate>
        <EmptyDataTemplate>没有任务</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_task" PageSize="20"><Fields><asp:NumericPagerField /></Fields></asp:DataPager>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>" OnSelecting="SqlDataSource1_Selecting"
        SelectCommand="select t.tid, t.subject, t.username, t.endtime, t.priority, t.status, a.isread, a.isprocess from worklog_assignme_tasks a inner join worklog_tasks t on a.tid=t.tid where a.uid=@uid and (@isprocess='' or a.isprocess=@isprocess) and (@isread='' or a.isread=@isread) and (@status='' or t.status=@status) and t.subject like N'%'+@key+N'%' order by t.tid desc">
        <SelectParameters>
            <asp:Parameter Name="uid" Type="Int32" />
            <asp:Parameter Name="isprocess" DefaultValue="" ConvertEmptyStringToNull="false" />
            <asp:Parameter Name="isread" DefaultValue="" ConvertEmptyStringToNull="false" />
            <asp:Parameter Name="status" DefaultValue="" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="key" ControlID="txt_searchKey" PropertyName="Text" ConvertEmptyStringToNull="false" />
        </SelectParameters>
    </asp:SqlDataSource>
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
