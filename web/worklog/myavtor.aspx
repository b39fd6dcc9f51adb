<%@ Page Language="C#" Inherits="Worklog.worklog.MyAvtor" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>我的头像</title></head>
<body><form id="form1" runat="server"><asp:Image ID="img_avtor" runat="server" /></form></body></html>
