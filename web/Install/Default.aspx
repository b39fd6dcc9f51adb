<%@ Page Language="C#" Inherits="Helpdesk.Install._Default" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>安装</title></head>
<body>
<form id="form1" runat="server">
    <h2>安装数据库</h2>
    <p>服务器 <asp:TextBox ID="svr" runat="server" /></p>
    <p>数据库 <asp:TextBox ID="db" runat="server" Text="worklog" /></p>
    <p>用户名 <asp:TextBox ID="uid" runat="server" Text="sa" /></p>
    <p>密　码 <asp:TextBox ID="pwd" runat="server" TextMode="Password" /></p>
    <p><asp:Button ID="Button1" runat="server" Text="安装" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
