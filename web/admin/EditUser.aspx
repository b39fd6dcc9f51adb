<%@ Page Language="C#" Inherits="Book.Admin.EditUser" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>用户资料</title><link href="../css/style.css" rel="stylesheet" />
<script src="../js/jquery.min.js"></script><script src="../js/worklog.js"></script></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <p>登录名 <asp:TextBox ID="username" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="username" ErrorMessage="请输入登录名" /></p>
    <p>密码 <asp:TextBox ID="password" runat="server" TextMode="Password" />
        确认 <asp:TextBox ID="confirmpassword" runat="server" TextMode="Password" /></p>
    <p>邮件 <asp:TextBox ID="email" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="email" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="邮件格式不正确" /></p>
    <p>部门 <asp:TextBox ID="txt_department" runat="server" /></p>
    <asp:Literal ID="lb_dept" runat="server" />
    <p>姓名 <asp:TextBox ID="txt_displayname" runat="server" /></p>
    <p>电话 <asp:TextBox ID="tel" runat="server" /></p>
    <p>传真 <asp:TextBox ID="fax" runat="server" /></p>
    <p>办公室 <asp:TextBox ID="office" runat="server" /></p>
    <p>职务 <asp:TextBox ID="txt_title" runat="server" /></p>
    <p>工号 <asp:TextBox ID="txt_staffcode" runat="server" /></p>
    <p>头像 <asp:TextBox ID="image_small" runat="server" /></p>
    <p>性别 <asp:DropDownList ID="ddl_sex" runat="server"><asp:ListItem>男</asp:ListItem><asp:ListItem>女</asp:ListItem></asp:DropDownList></p>
    <p><asp:CheckBox ID="cb_isstaff" runat="server" Text="员工" /> <asp:CheckBox ID="cb_ismgr" runat="server" Text="经理" /> <asp:CheckBox ID="cb_issec" runat="server" Text="秘书" /></p>
    <p>简介 <asp:TextBox ID="txt_intro" runat="server" TextMode="MultiLine" /></p>
    <p><asp:Button ID="update" runat="server" Text="更新" OnClick="update_Click" />
        <asp:Button ID="add" runat="server" Text="添加" OnClick="add_Click" />
        <asp:Button ID="del" runat="server" Text="删除" OnClick="del_Click" CausesValidation="false" /></p>
</div>
</form>
</body>
</html>
