<%@ Page Language="C#" MasterPageFile="m.master" Inherits="Worklog.m.Cal" Title="日程" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p><asp:LinkButton ID="btn_prev" runat="server" OnClick="btn_prev_Click" Text="上月" />
        <b><%=year %>年<%=month %>月</b>
        <asp:LinkButton ID="btn_next" runat="server" OnClick="btn_next_Click" Text="下月" /></p>
    <table id="cal"></table>
    <script>
        // records: [{cid, thedt(yyyyMMdd), coursename}]
        (function () {
            var y = <%=year %>, m = <%=month %>, first = new Date(y, m - 1, 1).getDay(), days = new Date(y, m, 0).getDate();
            var html = '<tr><th>日</th><th>一</th><th>二</th><th>三</th><th>四</th><th>五</th><th>六</th></tr><tr>';
            for (var i = 0; i < first; i++) html += '<td></td>';
            for (var d = 1; d <= days; d++) {
                var key = '' + y + (m < 10 ? '0' : '') + m + (d < 10 ? '0' : '') + d, items = '';
                for (var j = 0; j < records.length; j++) if (records[j].thedt == key) items += '<div>' + records[j].coursename + '</div>';
                html += '<td><a href="addcal.aspx?date=' + y + '-' + m + '-' + d + '">' + d + '</a>' + items + '</td>';
                if ((first + d) % 7 == 0) html += '</tr><tr>';
            }
            document.getElementById('cal').innerHTML = html + '</tr>';
        })();
    </script>
</asp:Content>
