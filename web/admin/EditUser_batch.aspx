<%@ Page Language="C#" Inherits="Vote.Admin.EditUser_batch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>批量编辑用户</title><link href="../css/style.css" rel="stylesheet" />
<script src="../js/jquery.min.js"></script><script src="../js/worklog.js"></script></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <h2>批量编辑用户</h2>
    <p>只更新填写了的项。</p>
    <p>密码 <asp:TextBox ID="password" runat="server" TextMode="Password" /></p>
    <p>部门 <asp:TextBox ID="txt_department" runat="server" /></p>
    <ul class="deptlist"><asp:Literal ID="lt_dept" runat="server" /></ul>
    <p>传真 <asp:TextBox ID="fax" runat="server" /></p>
    <p>办公室 <asp:TextBox ID="office" runat="server" /></p>
    <p><asp:Button ID="update" runat="server" Text="更新" OnClick="update_Click" /></p>
</div>
</form>
</body>
</html>
