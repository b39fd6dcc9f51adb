// 页面共用的客户端函数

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
