<%@ Page Language="C#" Inherits="Worklog.Worklog._new" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>新建日程</title>
    <link href="../css/style.css" rel="stylesheet" />
    <script src="../js/worklog.js"></script>
</head>
<body>
<form id="form1" runat="server">
<table>
    <tr><td>开始</td><td><asp:TextBox ID="TextBoxStart" runat="server" /></td></tr>
    <tr><td>结束</td><td><asp:TextBox ID="TextBoxEnd" runat="server" /></td></tr>
    <tr><td>名称</td><td><asp:TextBox ID="TextBoxName" runat="server" Width="300" /></td></tr>
    <tr id="pnl_meeting" runat="server"><td>参加人</td><td><asp:TextBox ID="txt_attantsnames" runat="server" Width="300" /><br />填写登录名,以逗号或分号分隔</td></tr>
    <tr><td>颜色</td><td>
        <a href="#" onclick="return SetColor('#c0d8f0', this)" style="display:inline-block;width:18px;height:18px;background:#c0d8f0"></a>
        <a href="#" onclick="return SetColor('#c8f0c0', this)" style="display:inline-block;width:18px;height:18px;background:#c8f0c0"></a>
        <a href="#" onclick="return SetColor('#f8e0a0', this)" style="display:inline-block;width:18px;height:18px;background:#f8e0a0"></a>
        <a href="#" onclick="return SetColor('#f0c0c0', this)" style="display:inline-block;width:18px;height:18px;background:#f0c0c0"></a>
        <a href="#" onclick="return SetColor('#e0d0f0', this)" style="display:inline-block;width:18px;height:18px;background:#e0d0f0"></a>
        <input type="hidden" id="hf_color" name="hf_color" />
    </td></tr>
    <tr><td></td><td><asp:CheckBox ID="cb_ispublic" runat="server" Text="公开(同事可见)" /></td></tr>
    <tr><td></td><td>
        <asp:Button ID="ButtonOK" runat="server" Text="确定" OnClick="ButtonOK_Click" />
        <asp:Button ID="ButtonCancel" runat="server" Text="取消" OnClick="ButtonCancel_Click" />
    </td></tr>
</table>
</form>
</body>
</html>
