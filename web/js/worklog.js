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
