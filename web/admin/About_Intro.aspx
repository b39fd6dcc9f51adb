<%@ Page Title="关于" Language="C#" MasterPageFile="Admin.master" Inherits="Vote.Admin.About_Intro" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p>工作日志:工作事项、日程、项目、计划与任务、KPI、周报,以及用户、角色和部门的管理。</p>
</asp:Content>
