<%@ Page Language="C#" Inherits="Worklog.Worklog.ajax_comm" EnableEventValidation="false" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>日志考评</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="pnl_rb" runat="server">
    <asp:RadioButton ID="rbl_10" runat="server" GroupName="point" Text="很给力" />
    <asp:RadioButton ID="rbl_9" runat="server" GroupName="point" Text="干得不错" />
    <asp:RadioButton ID="rbl_8" runat="server" GroupName="point" Text="已阅" />
    <asp:RadioButton ID="rbl_7" runat="server" GroupName="point" Text="有进步" />
    <asp:RadioButton ID="rbl_6" runat="server" GroupName="point" Text="继续努力" />
    <asp:RadioButton ID="rbl_5" runat="server" GroupName="point" Text="待提高" />
    <asp:RadioButton ID="rbl_4" runat="server" GroupName="point" Text="没完成" />
    <asp:RadioButton ID="rbl_3" runat="server" GroupName="point" Text="不理想" />
    <asp:RadioButton ID="rbl_2" runat="server" GroupName="point" Text="不给力" />
</asp:Panel>
<p>评论 <asp:TextBox ID="txt_comm" runat="server" TextMode="MultiLine" Rows="4" Columns="50" /></p>
<p><asp:Button ID="btnsubmit" runat="server" Text="提交" OnClick="btnsubmit_Click" /></p>
</form>
</body>
</html>
