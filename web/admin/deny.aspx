<%@ Page Language="C#" Inherits="Worklog.Worklog.deny" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>没有权限</title></head>
<body><form id="form1" runat="server"><p>您没有访问此页面的权限。<a href="/default.aspx">返回首页</a></p></form></body></html>
