<%@ Page Language="C#" Inherits="Worklog.worklog.Cal_Help" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>日程帮助</title>
    <link href="../css/style.css" rel="stylesheet" />
</head>
<body>
<form id="form1" runat="server">
<div class="box">
    <h2>我的日程 使用帮助</h2>
    <ul>
        <li>新建:在日历上按住鼠标拖选一段时间,在弹出的菜单中选“新建事件”或“新建会议”,填写后按确定。</li>
        <li>会议:填写参加人的登录名(以逗号或分号分隔),会议会出现在参加人的日程中;别人发起的会议只能查看。</li>
        <li>移动:按住事件拖到新的时间;改时长:拖动事件的下边缘;改名:双击事件;删除:点事件右上角的 ×。</li>
        <li>左侧月历:点某一天跳到那一周,点箭头换月。</li>
        <li>公开的日程,同事可以在“同事日程”中查看;在“共享设置”中可设置默认是否公开、是否允许本部门查看,并授权给指定的用户或角色。</li>
    </ul>
</div>
</form>
</body>
</html>
