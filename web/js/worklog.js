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
