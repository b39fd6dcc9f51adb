<%@ Page Language="C#" Inherits="Worklog.Admin.Update_Dept_Log" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>设置部门和负责人</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <p>部门 <asp:DropDownList ID="ddl_dept" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddl_dept" ErrorMessage="请选择部门" /></p>
    <p>负责人 <asp:DropDownList ID="ddl_mgr" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="ddl_mgr" ErrorMessage="请选择负责人" /></p>
    <p><asp:Button ID="btn_add" runat="server" Text="保存" OnClick="btn_add_Click" /> <a href="dept_log.aspx">返回</a></p>
</div>
</form>
</body>
</html>
