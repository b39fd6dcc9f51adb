<%@ Page Language="C#" MasterPageFile="m.master" Inherits="Worklog.m._matelog" Title="同事日志" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script>var mateids = '', avtors = {};</script>
    <asp:Literal ID="lt_js" runat="server" />
    <asp:HiddenField ID="hf_mateids" runat="server" />
    <p><a href="#" id="prev">前一天</a> <b id="day"></b> <a href="#" id="next">后一天</a></p>
    <div id="logs"></div>
    <script>
        var sub = 0;
        function load() {
            var d = new Date(); d.setDate(d.getDate() + sub); $('#day').text(d.toLocaleDateString());
            $.get('ajax/getmatelog.aspx', { ids: mateids.split(';').join(','), sub: sub }, function (rows) {
                $('#logs').empty();
                $.each(rows, function (i, r) {
                    $('#logs').append('<div class="mate"><img width="32" src="../worklog/' + (avtors[r.uid] || '') + '" /> <b>' + r.username + '</b> ' + r.logdate + '<p>' + r.detail + '</p></div>');
                });
            }, 'json');
        }
        $('#prev').click(function () { sub--; load(); return false; });
        $('#next').click(function () { sub++; load(); return false; });
        load();
    </script>
</asp:Content>
