<%@ Page Language="C#" Inherits="Portal.Portal.Tabsecrityadd" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>添加共享</title>
    <link href="../css/style.css" rel="stylesheet" />
</head>
<body>
<form id="form1" runat="server">
<div class="box">
    <asp:RadioButtonList ID="rpt_roletype" runat="server" RepeatDirection="Horizontal">
        <asp:ListItem Value="user" Selected="True">用户</asp:ListItem>
        <asp:ListItem Value="group">角色</asp:ListItem>
    </asp:RadioButtonList>
    <p><asp:TextBox ID="txt_user" runat="server" Width="300" />
        <a href="#" onclick="window.open('Popup.aspx?type=' + (document.getElementById('rpt_roletype_1').checked ? 'group' : 'user'), '', 'width=560,height=400'); return false;">选择</a></p>
    <p><asp:ImageButton ID="Add" runat="server" ImageUrl="images/add.gif" AlternateText="添加" OnClick="Add_Click" /></p>
</div>
</form>
</body>
</html>
