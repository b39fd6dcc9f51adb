<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.worklog.My_KPI" Title="我的考评" %>
<%@ Register TagPrefix="uc" TagName="basicuserinfo" Src="~/usercontrols/basicuserinfo.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:basicuserinfo ID="basicuserinfo1" runat="server" />
<asp:Label ID="lbl_intro" runat="server" />
<asp:GridView ID="gv_list" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false" EmptyDataText="还没有考评记录">
    <Columns>
        <asp:BoundField DataField="year" HeaderText="年" />
        <asp:BoundField DataField="month" HeaderText="月" />
        <asp:BoundField DataField="weekindex" HeaderText="周次" />
        <asp:BoundField DataField="projname" HeaderText="项目" />
        <asp:BoundField DataField="point" HeaderText="分数" />
        <asp:BoundField DataField="comm" HeaderText="评语" />
        <asp:BoundField DataField="commusername" HeaderText="考评人" />
        <asp:BoundField DataField="opdate" HeaderText="考评日期" DataFormatString="{0:yyyy-MM-dd}" />
    </Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>" OnSelecting="SqlDataSource1_Selecting"
    SelectCommand="select year, month, weekindex, projname, point, comm, commusername, opdate from worklog_kpi inner join worklog_kpi_point on worklog_kpi.id=worklog_kpi_point.kpi_id where khuid=@uid order by year desc, weekindex desc, opdate desc">
    <SelectParameters><asp:Parameter Name="uid" Type="Int32" /></SelectParameters>
</asp:SqlDataSource>
</asp:Content>
