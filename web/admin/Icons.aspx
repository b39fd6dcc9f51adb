<%@ Page Language="C#" Inherits="Vote.Admin.ICon" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>图标</title></head>
<body></body>
</html>
