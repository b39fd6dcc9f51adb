<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.Worklog.Project_log" %>
<%@ Register Src="~/usercontrols/proj.ascx" TagPrefix="uc" TagName="proj" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<uc:proj ID="proj1" runat="server" CurrentIndex="2" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<p>项目 <asp:DropDownList ID="ddl_projectlist" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_projectlist_Project" />
    类别 <asp:DropDownList ID="ddl_categoryList" runat="server" /></p>
<p>日期 <asp:TextBox ID="txt_entrydate" runat="server" /> 用时 <asp:TextBox ID="txt_during" runat="server" Text="1" /> 小时
    <asp:RadioButtonList ID="rbl_status" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Selected="True">进行中</asp:ListItem><asp:ListItem>完成</asp:ListItem></asp:RadioButtonList></p>
<p><asp:TextBox ID="txt_description" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></p>
<p><asp:Button ID="AddEntry" runat="server" Text="提交" OnClick="AddEntry_Click" /></p>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
<asp:GridView ID="gv_list" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" EmptyDataText="没有日志">
    <Columns>
        <asp:BoundField DataField="entrydate" HeaderText="日期" DataFormatString="{0:yyyy-MM-dd}" />
        <asp:BoundField DataField="during" HeaderText="用时" />
        <asp:BoundField DataField="status" HeaderText="状态" />
        <asp:BoundField DataField="description" HeaderText="内容" />
    </Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>" OnSelecting="SqlDataSource1_Selecting"
    SelectCommand="select * from worklog_project_log where uid=@uid order by entrydate desc, id desc">
    <SelectParameters><asp:Parameter Name="uid" Type="Int32" /></SelectParameters>
</asp:SqlDataSource>
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
