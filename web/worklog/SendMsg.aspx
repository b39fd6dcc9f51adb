<%@ Page Language="C#" Inherits="Worklog.Worklog.SendMsg" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>发送消息</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <h2>发送消息</h2>
    <p>收件人 <asp:TextBox ID="txt_auditpeople" runat="server" Width="300" /> (多人以分号分隔)<asp:HiddenField ID="hf_uid" runat="server" /></p>
    <p>标题 <asp:TextBox ID="txt_title" runat="server" Width="300" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txt_title" ErrorMessage="请输入标题" /></p>
    <p>内容 <asp:TextBox ID="txt_comm" runat="server" TextMode="MultiLine" Rows="6" Columns="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_comm" ErrorMessage="请输入内容" /></p>
    <p><asp:CheckBox ID="cb_sendmail" runat="server" Text="同时发送邮件" /></p>
    <p><asp:Button ID="btnsubmit" runat="server" Text="发送" OnClick="btnsubmit_Click" /></p>
</div>
</form>
</body>
</html>
