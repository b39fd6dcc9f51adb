<%@ Page Language="C#" Inherits="Worklog._Default" %>
<!DOCTYPE html>
<html><head><title>工作日志</title></head>
<body><form id="form1" runat="server"></form></body></html>
