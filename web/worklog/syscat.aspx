<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.worklog.SysCat" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>系统分类</h3>
<asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false" EmptyDataText="没有分类">
    <Columns>
        <asp:BoundField DataField="dept" HeaderText="部门" />
        <asp:BoundField DataField="syscat" HeaderText="分类" />
    </Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
    SelectCommand="select dept, syscat from worklog_syscat where enabled=1 order by dept, syscat" />
</asp:Content>
