// 页面共用的脚本

// 上传头像后(upload2.aspx 经 window.opener 调用):写回小图、大图地址并显示小图
function ResetImg(small, big) {
    document.getElementById('image_small').value = small;
    document.getElementById('image_big').value = big;
    var img = document.getElementById('img_avtor');
    if (img) img.src = small;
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

// 评分后(ajax_comm_task.aspx 经 parent 调用):显示该执行人的新评分
function setcomm(uid, point) {
    $('#point_' + uid).text(point);
}
