<%@ Page Language="C#" Inherits="Worklog.Admin.addin" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Outlook 插件</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<div class="box">
    <h2>Outlook 插件</h2>
    <p>安装 Outlook 插件后,可在 Outlook 中直接填写工作日志、查看日程。</p>
</div>
</body>
</html>
