<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.Worklog.Default" Title="首页" %>
<%@ Register TagPrefix="cc1" Namespace="EeekSoft.Web" Assembly="worklog" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>欢迎使用工作日志</h2>
    <ul class="home">
        <li><a href="My_Log.aspx">写项目日志</a></li>
        <li><a href="Log.aspx">我的工作事项</a></li>
        <li><a href="Calendar_My.aspx">我的日程</a></li>
        <li><a href="mymsg.aspx">我的消息</a></li>
    </ul>
    <cc1:PopupWin ID="popupWin" runat="server" />
</asp:Content>
