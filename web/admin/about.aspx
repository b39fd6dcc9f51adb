<%@ Page Language="C#" Inherits="Purchase.Admin.about" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>关于</title><link href="../css/style.css" rel="stylesheet" /></head>
<body><div class="box"><h2>关于</h2><p>工作日志</p></div></body>
</html>
