<%@ Page Language="C#" MasterPageFile="m.master" Inherits="Worklog.m._default" Title="我的日志" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p><a href="#" id="prev">上月</a> <b id="month"></b> <a href="#" id="next">下月</a></p>
    <ul id="days"></ul>
    <h3>最近的日志</h3>
    <ul id="logs"></ul>
    <p><a href="#" id="more">更多</a></p>
    <script>
        var pageIndex = 0, month = new Date();
        function loadMonth() {
            var m = month.getFullYear() + '-' + (month.getMonth() + 1) + '-1';
            $('#month').text(m.substring(0, m.length - 2));
            $.get('ajax/get_log.aspx', { month: m }, function (rows) {
                $('#days').empty();
                $.each(rows, function (i, r) { $('#days').append($('<li>').text(r.date + ' ' + r.description)); });
            }, 'json');
        }
        function loadPage() {
            $.get('ajax/getmylog.aspx', { pageIndex: ++pageIndex, pagesize: 20 }, function (rows) {
                $.each(rows, function (i, r) {
                    $('#logs').append($('<li>').text(r.logdate + ' [' + r.pname + '/' + r.cname + '/' + r.types + '] ' + r.description + ' (' + r.during + ')')
                        .append($('<a href="#"> 删除</a>').click(function () { var li = $(this).parent(); $.get('ajx/del.aspx', { id: r.id }, function () { li.remove(); }); return false; })));
                });
            }, 'json');
        }
        $('#prev').click(function () { month.setMonth(month.getMonth() - 1); loadMonth(); return false; });
        $('#next').click(function () { month.setMonth(month.getMonth() + 1); loadMonth(); return false; });
        $('#more').click(function () { loadPage(); return false; });
        loadMonth(); loadPage();
    </script>
</asp:Content>
