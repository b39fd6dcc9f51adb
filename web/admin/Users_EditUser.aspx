<%@ Page Title="用户资料" Language="C#" MasterPageFile="Admin.master" Inherits="Vote.Admin.Users_EditUser" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p><img id="img_avtor" src="../images/avtor.jpg" width="100" />
    <a href="#" onclick="window.open('upload.aspx','upload','width=800,height=600'); return false;">上传头像</a>
    <asp:TextBox ID="image_small" runat="server" ClientIDMode="Static" style="display:none" /><asp:TextBox ID="image_big" runat="server" ClientIDMode="Static" style="display:none" /></p>
<p>登录名 <asp:TextBox ID="username" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="username" ErrorMessage="请输入登录名" /></p>
<p>密码 <asp:TextBox ID="password" runat="server" TextMode="Password" /> (修改时不改密码请留空)</p>
<p>邮件 <asp:TextBox ID="email" runat="server" /></p>
<p>部门 <asp:TextBox ID="txt_department" runat="server" /></p>
<ul class="deptlist"><asp:Literal ID="lt_dept" runat="server" /></ul>
<p>姓名 <asp:TextBox ID="txt_displayname" runat="server" /></p>
<p>电话 <asp:TextBox ID="tel" runat="server" /></p>
<p>办公室 <asp:TextBox ID="office" runat="server" /></p>
<p>职务 <asp:TextBox ID="txt_title" runat="server" /></p>
<p>传真 <asp:TextBox ID="fax" runat="server" /></p>
<p>工号 <asp:TextBox ID="txt_staffcode" runat="server" /></p>
<p>性别 <asp:DropDownList ID="ddl_sex" runat="server"><asp:ListItem>男</asp:ListItem><asp:ListItem>女</asp:ListItem></asp:DropDownList></p>
<p><asp:CheckBox ID="cb_isstaff" runat="server" Text="员工" /> <asp:CheckBox ID="cb_ismgr" runat="server" Text="经理" /> <asp:CheckBox ID="cb_issec" runat="server" Text="秘书" /></p>
<p>简介 <asp:TextBox ID="txt_intro" runat="server" TextMode="MultiLine" /></p>
<p><asp:Button ID="update" runat="server" Text="更新" OnClick="update_Click" />
    <asp:Button ID="add" runat="server" Text="添加" OnClick="add_Click" />
    <asp:Button ID="del" runat="server" Text="删除" OnClick="del_Click" CausesValidation="false" OnClientClick="return confirm('确定删除此用户?');" /></p>
</asp:Content>
