<%@ Page Language="C#" Inherits="Helpdesk.Admin.Setting_Tool" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>系统维护</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <h2>系统维护</h2>
    <p><asp:Button ID="btn_clear" runat="server" Text="清空临时文件" OnClick="btn_clear_ext_Click" /></p>
    <p><asp:Button ID="btn_del" runat="server" Text="清空系统数据(保留 keep_db.txt 中的表)" OnClick="btn_del_ext_Click" OnClientClick="return confirm('确定清空数据?');" /></p>
    <p><asp:Button ID="btn_back" runat="server" Text="备份数据库" OnClick="btn_back_ext_Click" /></p>
    <p><asp:Button ID="btn_install" runat="server" Text="重新安装数据库" OnClick="btn_install_ext_Click" OnClientClick="return confirm('确定重新安装?');" /></p>
</div>
</form>
</body>
</html>
