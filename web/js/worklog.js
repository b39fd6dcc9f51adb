// 页面共用的脚本

// 上传头像后(upload2.aspx 经 window.opener 调用):写回小图、大图地址并显示小图
function ResetImg(small, big) {
    document.getElementById('image_small').value = small;
    document.getElementById('image_big').value = big;
    var img = document.getElementById('img_avtor');
    if (img) img.src = small;
}

// 把选中的复选框(name 为 name)的值以逗号连接写入隐藏域 hf_ids
function setids(name) {
    var ids = [];
    $('input[name=' + name + ']:checked').each(function () { ids.push(this.value); });
    $('#hf_ids').val(ids.join(','));
    return ids.length > 0;
}

// 报告类型改变时(周报/月报/季报/年报),按今天取报告与计划的起止日期
function GetReportDate(ddl) {
    var types = ['weekly', 'monthly', 'quarterly', 'yearly'][ddl.selectedIndex];
    var now = new Date();
    var dt = now.getFullYear() + '-' + (now.getMonth() + 1) + '-' + now.getDate();
    $.get('../worklog/ajax/weeklyreport_getdt.aspx', { dt: dt, types: types }, function (s) {
        var d = eval('(' + s + ')');
        $('[id$=txt_reportstart]').val(d.d1);
        $('[id$=txt_reportend]').val(d.d2);
        $('[id$=txt_planstart]').val(d.d3);
        $('[id$=txt_planend]').val(d.d4);
    });
}

// 表格末尾加一个空行(复制最后一行)
function AddRow(id) {
    var table = document.getElementById(id);
    var row = table.rows[table.rows.length - 1].cloneNode(true);
    $(row).find('input').val('');
    table.tBodies[0].appendChild(row);
}

// 删除选中的报告
function DeleteReports() {
    var ids = $('input[name=cb_id]:checked').map(function () { return this.value; }).get().join(',');
    if (ids == '' || !confirm('确定删除选中的报告?')) return;
    $.get('../worklog/ajax_delete.aspx', { ids: ids }, function () { location.href = location.href; });
}
// 向列表框添加一项,已有同值的项时不再添加
function AddListItem(list, text, value) {
    for (var i = 0; i < list.options.length; i++) {
        if (list.options[i].value == value) return;
    }
    list.options.add(new Option(text, value));
}

// 部门选择:点击部门列表中的项(li a[rel] 或 div.menuItem),写入部门文本框
if (window.jQuery) $(function () {
    $(document).on("click", "li a[rel]", function () { $("input[id$=txt_department]").val($(this).attr("rel")); return false; });
    $(document).on("click", "div.menuItem", function () { $("input[id$=txt_department]").val($(this).text()); });
});
// 在 layer 弹出层中打开页面;页面用 Modal.Close 关闭自己时回调 onclosed(result)
function ModalShow(url, title, onclosed) {
    window.ModalClosed = onclosed;
    layer.open({ type: 2, title: title, area: ['560px', '380px'], content: url });
}

// 颜色选择:选中的颜色写入隐藏域 hf_color
function SetColor(color, el) {
    document.getElementById('hf_color').value = color;
    var all = el.parentNode.getElementsByTagName('a');
    for (var i = 0; i < all.length; i++) all[i].style.outline = all[i] == el ? '2px solid #333' : '';
    return false;
}

// 弹出层打开页面
function Pop(url, w, h, title) {
    layer.open({ type: 2, title: title, area: [w + 'px', h + 'px'], content: url });
}

// 上传附件后(SimlpeUploadFile.aspx 经 parent 调用):附件链接加入附件框并显示
function SetHtml(html) {
    var t = $('.txt_attach');
    t.val(t.val() + html);
    restoreatta();
}

// 按附件框的内容重新显示附件
function restoreatta() {
    $('#atta').html($('.txt_attach').val());
}

// 查询日期记入 cookie(cookielogdt1/cookielogdt2),下次打开页面时带出
function setdtcookie(name, value) {
    document.cookie = name + '=' + encodeURIComponent(value) + ';path=/';
}

// 系统分类:点击写入系统分类框
if (window.jQuery) $(function () {
    $(document).on('click', '.syscat a', function () { $('.txt_syscat').val($(this).attr('data-value')); return false; });
});

// 考评后(ajax_comm.aspx 经 parent 调用):考评链接换成所给的分数;
// 任务评分后(ajax_comm_task.aspx 经 parent 调用,key 为执行人):显示该执行人的新评分
function setcomm(key, point) {
    $('#comm_' + key).html('<img src="images/audit/' + point + '.gif" alt="' + point + '" />');
    $('#point_' + key).text(point);
}

// 统计图:data 为 [{name:月份, y:数值, group:分组}],每组一行条形
function drawChart(id, data) {
    var el = document.getElementById(id), groups = {}, html = '';
    if (!el || !data) return;
    for (var i = 0; i < data.length; i++) {
        var g = data[i].group;
        (groups[g] = groups[g] || []).push(data[i]);
    }
    for (var g in groups) {
        var max = 0;
        for (var i = 0; i < groups[g].length; i++) max = Math.max(max, Number(groups[g][i].y));
        html += '<div class="chartgroup"><b>' + g + '</b>';
        for (var i = 0; i < groups[g].length; i++) {
            var d = groups[g][i], w = max > 0 ? Math.round(Number(d.y) * 100 / max) : 0;
            html += '<div class="chartbar"><span>' + d.name + '月</span><i style="display:inline-block;background:#3a6ea5;height:10px;width:' + w + '%"></i> ' + d.y + '</div>';
        }
        html += '</div>';
    }
    el.innerHTML = html;
}

// class="layer" 的链接在弹出层中打开(计划目标、任务评分)
function editLink() {
    $('a.layer').off('click.layer').on('click.layer', function () {
        layer.open({ type: 2, title: this.title, area: ['640px', '480px'], content: this.href });
        return false;
    });
}

// 列表中勾选的 class="chk" 的值以逗号分隔写入隐藏域 hf_ids
function InitClick() {
    $('input.chk').off('click.ids').on('click.ids', function () {
        $('#hf_ids').val($('input.chk:checked').map(function () { return this.value; }).get().join(','));
    });
}
