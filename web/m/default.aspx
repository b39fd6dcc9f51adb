<%@ Page Language="C#" MasterPageFile="m.master" Inherits="Worklog.m.Default" Title="首页" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <ul class="home">
        <li><a href="new.aspx">写日志</a></li>
        <li><a href="_.aspx">我的日志</a></li>
        <li><a href="_matelog.aspx">同事日志</a></li>
        <li><a href="cal.aspx">日程</a></li>
        <li><a href="../worklog/mymsg.aspx">消息</a><asp:Literal ID="lt_c2" runat="server" /></li>
    </ul>
</asp:Content>
