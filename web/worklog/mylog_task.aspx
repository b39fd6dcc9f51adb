<%@ Page Language="C#" Inherits="Worklog.Worklog.Mylog_Task" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>我的任务</title><link href="../css/style.css" rel="stylesheet" /></head>
<body>
<form id="form1" runat="server">
<div class="box">
    <asp:TextBox ID="txt_key" runat="server" /> <asp:Button ID="btn_search" runat="server" Text="搜索" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataSourceID="SqlDataSource1" EmptyDataText="没有任务">
        <Columns>
            <asp:HyperLinkField DataTextField="subject" DataNavigateUrlFields="tid" DataNavigateUrlFormatString="Task_Detail.aspx?tid={0}" Target="_blank" HeaderText="任务" />
            <asp:BoundField DataField="attr" HeaderText="日志分类" />
            <asp:BoundField DataField="username" HeaderText="分配人" />
            <asp:BoundField DataField="endtime" HeaderText="结束" DataFormatString="{0:yyyy-MM-dd}" />
            <asp:BoundField DataField="status" HeaderText="状态" />
        </Columns>
    </asp:GridView>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>" OnSelecting="SqlDataSource1_Selecting"
        SelectCommand="select t.tid, t.subject, t.attr, t.username, t.endtime, t.status from worklog_assignme_tasks a inner join worklog_tasks t on a.tid=t.tid where a.uid=@uid and t.isclose=0 and t.subject like N'%'+@key+N'%' order by t.tid desc">
        <SelectParameters>
            <asp:Parameter Name="uid" Type="Int32" />
            <asp:ControlParameter Name="key" ControlID="txt_key" PropertyName="Text" ConvertEmptyStringToNull="false" />
        </SelectParameters>
    </asp:SqlDataSource>
</div>
</form>
</body>
</html>
