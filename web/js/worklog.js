// 页面共用的脚本

// 上传头像后(upload2.aspx 经 window.opener 调用):写回小图、大图地址并显示小图
function ResetImg(small, big) {
    document.getElementById('image_small').value = small;
    document.getElementById('image_big').value = big;
    var img = document.getElementById('img_avtor');
    if (img) img.src = small;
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

// 把勾选的 .chk_id 收集到隐藏框 hf_ids(逗号分隔),没有勾选时返回 false
function getids() {
    var ids = [];
    $('.chk_id:checked').each(function () { ids.push(this.value); });
    $('#hf_ids').val(ids.join(','));
    return ids.length > 0;
}

// 选择颜色写入隐藏框 hf_color
function setcolor(c) {
    $('#hf_color').val(c);
}

// 查询日期记入 cookie(cookielogdt1/cookielogdt2),下次打开页面时带出
function setdtcookie(name, value) {
    document.cookie = name + '=' + encodeURIComponent(value) + ';path=/';
}

$(function () {
    // 系统分类:点击写入系统分类框
    $('.syscat a').click(function () {
        $('.txt_syscat').val($(this).attr('data-value'));
        return false;
    });
});

// 考评后(ajax_comm.aspx 经 parent 调用):考评链接换成所给的分数
function setcomm(key, point) {
    $('#comm_' + key).html('<img src="images/audit/' + point + '.gif" alt="' + point + '" />');
}
