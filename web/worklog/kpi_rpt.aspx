<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.Worklog.KPI_Rpt" Title="KPI报表" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:DropDownList ID="ddl_year" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_year_SelectedIndexChanged" />年
<table class="kpirpt">
    <tr><th>姓名</th><th>1月</th><th>2月</th><th>3月</th><th>4月</th><th>5月</th><th>6月</th><th>7月</th><th>8月</th><th>9月</th><th>10月</th><th>11月</th><th>12月</th></tr>
    <asp:Repeater ID="rpt_user" runat="server"><ItemTemplate>
    <tr><td><%# GetName(Eval("khuid")) %></td><td><%# GetPoint(Eval("khuid"), 1) %></td><td><%# GetPoint(Eval("khuid"), 2) %></td><td><%# GetPoint(Eval("khuid"), 3) %></td><td><%# GetPoint(Eval("khuid"), 4) %></td><td><%# GetPoint(Eval("khuid"), 5) %></td><td><%# GetPoint(Eval("khuid"), 6) %></td><td><%# GetPoint(Eval("khuid"), 7) %></td><td><%# GetPoint(Eval("khuid"), 8) %></td><td><%# GetPoint(Eval("khuid"), 9) %></td><td><%# GetPoint(Eval("khuid"), 10) %></td><td><%# GetPoint(Eval("khuid"), 11) %></td><td><%# GetPoint(Eval("khuid"), 12) %></td></tr>
    </ItemTemplate></asp:Repeater>
</table>
</asp:Content>
