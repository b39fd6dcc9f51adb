<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.worklog.Kpi_Proj_Rate" Title="项目权重" %>
<%@ Register TagPrefix="uc" TagName="kpi" Src="~/usercontrols/kpi.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:kpi ID="kpi1" runat="server" CurrentIndex="2" />
<asp:GridView ID="gv_list" runat="server" DataSourceID="SqlDataSource2" AutoGenerateColumns="false" EmptyDataText="没有项目">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="编号" />
        <asp:BoundField DataField="projectname" HeaderText="项目名称" HtmlEncode="true" />
        <asp:BoundField DataField="mgrname" HeaderText="负责人" />
        <asp:TemplateField HeaderText="权重"><ItemTemplate><asp:TextBox ID="txt_rate" runat="server" Width="60px" Text='<%# Eval("rate") %>' /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:Button ID="lb_update" runat="server" Text="保存权重" OnClick="lb_update_Click" />
<asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>" OnSelecting="SqlDataSource2_Selecting"
    SelectCommand="select id, projectname, mgrname, rate from worklog_projects where @uid=-1 or uid=@uid order by porder, id">
    <SelectParameters><asp:Parameter Name="uid" Type="Int32" /></SelectParameters>
</asp:SqlDataSource>
</asp:Content>
