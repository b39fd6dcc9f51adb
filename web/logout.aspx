<%@ Page Language="C#" Inherits="Book.Logout" %>
<!DOCTYPE html>
<html><head><title>注销</title></head>
<body><form id="form1" runat="server"></form></body></html>
