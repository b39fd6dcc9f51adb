// 页面共用的脚本

// 上传头像后(upload2.aspx 经 window.opener 调用):写回小图、大图地址并显示小图
function ResetImg(small, big) {
    document.getElementById('image_small').value = small;
    document.getElementById('image_big').value = big;
    var img = document.getElementById('img_avtor');
    if (img) img.src = small;
}
