<%@ Page Title="邮件设置" Language="C#" MasterPageFile="Admin.master" Inherits="Helpdesk.Admin.Config_Email" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h2>邮件设置(SMTP)</h2> <a href="Config_Email_EWS.aspx">Exchange 设置</a>
<p><asp:CheckBox ID="cb_issendmail" runat="server" Text="发送邮件通知" /></p>
<p>SMTP 服务器 <asp:TextBox ID="txt_smtp" runat="server" /> 端口 <asp:TextBox ID="txt_port" runat="server" /> <asp:CheckBox ID="cb_isssl" runat="server" Text="SSL" /></p>
<p>用户名 <asp:TextBox ID="txt_username" runat="server" /> 密码 <asp:TextBox ID="txt_pwd" runat="server" /></p>
<p>发件地址 <asp:TextBox ID="txt_mail" runat="server" /> 显示名 <asp:TextBox ID="txt_friendlyname" runat="server" /></p>
<p>会议组织者 <asp:TextBox ID="txt_organizer" runat="server" /></p>
<p><asp:Button ID="save" runat="server" Text="保存" OnClick="save_Click" /></p>
<p>测试收件地址 <asp:TextBox ID="txt_testemail" runat="server" /> <asp:Button ID="test" runat="server" Text="发送测试邮件" OnClick="test_Click" /></p>
</asp:Content>
