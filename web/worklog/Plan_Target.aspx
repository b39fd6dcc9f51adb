<%@ Page Language="C#" Inherits="Worklog.Worklog.Plan_Target" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>目标</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="pnlTask" runat="server" CssClass="box">
    <p><asp:Label ID="lblTask" runat="server" Text="目标" /> <asp:TextBox ID="txtTask" runat="server" Width="300" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtTask" ErrorMessage="请输入目标" /></p>
    <p>计划开始 <asp:TextBox ID="txtPlanStartDate" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtPlanStartDate" ErrorMessage="请输入计划开始日期" /></p>
    <p>计划结束 <asp:TextBox ID="txtPlanEndDate" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtPlanEndDate" ErrorMessage="请输入计划结束日期" /></p>
    <p>实际开始 <asp:TextBox ID="txtActualStartDate" runat="server" /> 实际结束 <asp:TextBox ID="txtActualEndDate" runat="server" /></p>
    <p><asp:Label ID="lblManPower" runat="server" Text="备注" /> <asp:TextBox ID="Remarks" runat="server" /></p>
    <p><asp:Label ID="Label20" runat="server" Text="完成%" /> <asp:TextBox ID="per" runat="server" Width="40" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="per" ValidationExpression="\d+" ErrorMessage="请输入数字" />
        <asp:RangeValidator ID="RangeValidator1" runat="server" ControlToValidate="per" Type="Integer" MinimumValue="0" MaximumValue="100" ErrorMessage="0-100" /></p>
</asp:Panel>
<asp:Panel ID="pnlReason" runat="server" CssClass="box">
    <asp:Label ID="Label1" runat="server" Text="说明" /><br />
    <asp:TextBox ID="txtReason" runat="server" TextMode="MultiLine" Rows="6" Columns="60" />
    <p><asp:LinkButton ID="lbSaveTask" runat="server" Text="保存" OnClick="lbSaveTask_Click" /></p>
</asp:Panel>
</form>
</body>
</html>
