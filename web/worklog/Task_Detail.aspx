<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.worklog.Task_Detail" Title="任务详情" %>
<%@ Register TagPrefix="uc" TagName="basicuserinfo" Src="~/usercontrols/basicuserinfo.ascx" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script src="../js/worklog.js"></script><script>$(editLink);</script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:HiddenField ID="hf_author" runat="server" />
分配人 <uc:basicuserinfo ID="basicuserinfo1" runat="server" />
<p>状态 <asp:RadioButtonList ID="rbl_status" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="rbl_status_SelectedIndexChanged">
    <asp:ListItem Value="unfinished">未完成</asp:ListItem><asp:ListItem Value="finished">已完成</asp:ListItem><asp:ListItem Value="pause">暂停</asp:ListItem>
    <asp:ListItem Value="pending">待定</asp:ListItem><asp:ListItem Value="cancel">取消</asp:ListItem><asp:ListItem Value="waitforconfirm">待确认</asp:ListItem>
</asp:RadioButtonList>
<asp:LinkButton ID="lb_close" runat="server" OnClick="Close_Task" CausesValidation="false" />
<asp:LinkButton ID="lb_del" runat="server" Text="删除任务" OnClick="Delete_Task" CausesValidation="false" OnClientClick="return confirm('确定删除此任务吗?');" /></p>
<p>任务 <asp:TextBox ID="txt_subject" runat="server" Width="300" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_subject" ErrorMessage="请输入任务" /></p>
<p>日志分类 <asp:TextBox ID="txt_attr" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txt_attr" ErrorMessage="请输入日志分类" /></p>
<p>开始 <asp:TextBox ID="txt_from" runat="server" /> 结束 <asp:TextBox ID="txt_to" runat="server" /> 完成% <asp:TextBox ID="txt_per" runat="server" Width="40" /></p>
<p>优先级 <asp:DropDownList ID="ddl_priority" runat="server"><asp:ListItem>普通</asp:ListItem><asp:ListItem>重要</asp:ListItem><asp:ListItem>紧急</asp:ListItem></asp:DropDownList>
    工时 <asp:TextBox ID="txt_during" runat="server" Width="40" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txt_during" ErrorMessage="请输入工时" /></p>
<p>范围 <asp:TextBox ID="txt_rang" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txt_rang" ErrorMessage="请输入范围" /></p>
<p>分配给 <asp:TextBox ID="txt_assignuser" runat="server" Width="300" /></p>
<p><asp:Button ID="btnUpdate" runat="server" Text="保存" OnClick="btnUpdate_Click" /></p>
<h4>执行人</h4>
<asp:Repeater ID="rpt_users" runat="server"><ItemTemplate>
    <div class="assignee">
        <b><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("username"))) %></b> <%# Eval("createdate", "{0:yyyy-MM-dd}") %>
        评分 <span id="point_<%# Eval("uid") %>"><%# Eval("point") %></span>
        <a class="layer" href="ajax_comm_task.aspx?tid=<%# Eval("tid") %>&uid=<%# Eval("uid") %>" title="评分">评分</a>
        <asp:Repeater ID="rpt_log" runat="server" DataSource='<%# GetLog(Eval("uid")) %>'><ItemTemplate>
            <div><%# Eval("logdate", "{0:yyyy-MM-dd}") %> <%# HttpUtility.HtmlEncode(Convert.ToString(Eval("name"))) %> (<%# Eval("during") %>小时)</div>
        </ItemTemplate></asp:Repeater>
    </div>
</ItemTemplate></asp:Repeater>
</asp:Content>
