<%@ Page Language="C#" Inherits="Worklog.worklog.ajax_comm_task" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>评分</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    评分 <asp:DropDownList ID="stamp" runat="server"><asp:ListItem>5</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>1</asp:ListItem></asp:DropDownList>
    <p>评语 <asp:TextBox ID="txt_comm" runat="server" TextMode="MultiLine" /></p>
    <asp:Button ID="btnsubmit" runat="server" Text="提交" OnClick="btnsubmit_Click" />
</div>
</form>
</body>
</html>
