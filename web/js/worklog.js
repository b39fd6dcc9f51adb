// 页面共用的脚本

// 上传头像后(upload2.aspx 经 window.opener 调用):写回小图、大图地址并显示小图
function ResetImg(small, big) {
    document.getElementById('image_small').value = small;
    document.getElementById('image_big').value = big;
    var img = document.getElementById('img_avtor');
    if (img) img.src = small;
}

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
