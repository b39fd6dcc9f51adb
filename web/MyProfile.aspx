<%@ Page Language="C#" Inherits="Book.MyProfile" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>我的资料</title><link href="css/style.css" rel="stylesheet" />
<script src="js/worklog.js"></script></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <h2>我的资料</h2> <a href="worklog/default.aspx">返回</a>
    <p><img id="img_avtor" src="<%=avtor %>" width="100" />
        <a href="#" onclick="window.open('admin/upload.aspx?f=self','upload','width=800,height=600');return false;">更换头像</a>
        <asp:TextBox ID="image_small" runat="server" style="display:none" /><asp:TextBox ID="image_big" runat="server" style="display:none" /></p>
    <p>用户名 <asp:TextBox ID="username" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="username" ErrorMessage="请输入用户名" /></p>
    <p>密码 <asp:TextBox ID="password" runat="server" TextMode="Password" /> (不修改请留空)</p>
    <p>手机 <asp:TextBox ID="mobile" runat="server" /></p>
    <p>邮件 <asp:TextBox ID="email" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="email" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="邮件格式不正确" /></p>
    <p>部门 <asp:TextBox ID="department" runat="server" /></p>
    <p>姓名 <asp:TextBox ID="txt_displayname" runat="server" /></p>
    <p>电话 <asp:TextBox ID="tel" runat="server" /></p>
    <p>传真 <asp:TextBox ID="fax" runat="server" /></p>
    <p>办公室 <asp:TextBox ID="office" runat="server" /></p>
    <p>职务 <asp:TextBox ID="txt_title" runat="server" /></p>
    <p>工号 <asp:TextBox ID="txt_staffcode" runat="server" /></p>
    <p>性别 <asp:DropDownList ID="ddl_sex" runat="server"><asp:ListItem>男</asp:ListItem><asp:ListItem>女</asp:ListItem></asp:DropDownList></p>
    <p><asp:CheckBox ID="cb_isstaff" runat="server" Text="员工" /> <asp:CheckBox ID="cb_ismgr" runat="server" Text="经理" /> <asp:CheckBox ID="cb_issec" runat="server" Text="秘书" /></p>
    <p>简介 <asp:TextBox ID="txt_intro" runat="server" TextMode="MultiLine" /></p>
    <p><asp:Button ID="submit" runat="server" Text="保存" OnClick="submit_Click" /></p>
</div>
</form>
</body>
</html>
