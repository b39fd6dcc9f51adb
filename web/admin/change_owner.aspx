<%@ Page Language="C#" Inherits="Worklog.Admin.Change_owner" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>更换项目建立人</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <p>新建立人的登录名 <asp:TextBox ID="txt_username" runat="server" />
        <asp:Button ID="btn_update" runat="server" Text="更换" OnClick="btn_update_Click" /> <a href="dept_log.aspx">返回</a></p>
</div>
</form>
</body>
</html>
