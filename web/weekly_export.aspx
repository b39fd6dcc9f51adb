<%@ Page Language="C#" Inherits="Worklog.Weekly_Export" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>导出报告</title><link href="css/style.css" rel="stylesheet" /></head>
<body><form id="form1" runat="server"><div class="box">
    <p>把这份报告导出为 Excel 文件。</p>
    <asp:Button ID="Button1" runat="server" Text="导出" OnClick="Button1_Click" />
</div></form></body></html>
