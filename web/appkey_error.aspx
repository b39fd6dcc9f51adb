<%@ Page Language="C#" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>接口密钥错误</title></head>
<body><p>接口密钥错误,请检查应用的 apikey 设置。</p></body></html>
