<%@ Page Language="C#" Inherits="Dotnet.Admin.Upload2" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>裁剪图片</title></head>
<body>
<form id="cropForm" runat="server">
    <p>在图片上拖动选择头像区域 <asp:Label ID="imgsmall" runat="server" /><asp:Label ID="imgbig" runat="server" /></p>
    <img id="pic" src="<%=Session["orginFile"] %>" style="cursor:crosshair" draggable="false" />
    <p>x1 <input name="x1" id="x1" value="0" size="4" /> y1 <input name="y1" id="y1" value="0" size="4" />
       x2 <input name="x2" id="x2" value="200" size="4" /> y2 <input name="y2" id="y2" value="250" size="4" />
       <asp:Button ID="Button1" runat="server" Text="保存头像" OnClick="Button1_Click" /></p>
</form>
<script>
    var pic = document.getElementById('pic'), start = null;
    function at(e) { var r = pic.getBoundingClientRect(); return [Math.round(e.clientX - r.left), Math.round(e.clientY - r.top)]; }
    pic.onmousedown = function (e) { start = at(e); return false; };
    pic.onmouseup = function (e) {
        if (!start) return;
        var end = at(e);
        document.getElementById('x1').value = Math.min(start[0], end[0]); document.getElementById('x2').value = Math.max(start[0], end[0]);
        document.getElementById('y1').value = Math.min(start[1], end[1]); document.getElementById('y2').value = Math.max(start[1], end[1]);
        start = null;
    };
</script>
</body>
</html>
