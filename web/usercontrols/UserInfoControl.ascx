<%@ Control Language="C#" Inherits="Worklog.UserControls.UserInfoControl" %>
<table class="userinfo">
    <tr><td>编号</td><td><asp:Literal ID="lt_id" runat="server" /></td></tr>
    <tr><td>用户名</td><td><asp:Label ID="username" runat="server" /></td></tr>
    <tr><td>姓名</td><td><asp:Label ID="displayname" runat="server" /></td></tr>
    <tr><td>性别</td><td><asp:Label ID="sex" runat="server" /></td></tr>
    <tr><td>部门</td><td><asp:Label ID="dept" runat="server" /></td></tr>
    <tr><td>办公室</td><td><asp:Label ID="office" runat="server" /></td></tr>
    <tr><td>职务</td><td><asp:Label ID="title" runat="server" /></td></tr>
    <tr><td>工号</td><td><asp:Label ID="staffcode" runat="server" /></td></tr>
    <tr><td>电话</td><td><asp:Label ID="tel" runat="server" /></td></tr>
    <tr><td>传真</td><td><asp:Label ID="fax" runat="server" /></td></tr>
    <tr><td>邮件</td><td><asp:Label ID="email" runat="server" /></td></tr>
    <tr><td>登录次数</td><td><asp:Label ID="logintimes" runat="server" /></td></tr>
    <tr><td>简介</td><td><asp:TextBox ID="txt_intro" runat="server" TextMode="MultiLine" ReadOnly="true" /></td></tr>
</table>
