<%@ Page Title="部门日志项目" Language="C#" MasterPageFile="Admin.master" Inherits="Worklog.Admin.Dept_Log" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p>负责人 <asp:DropDownList ID="ddl_mgr" runat="server" AutoPostBack="true" AppendDataBoundItems="true"><asp:ListItem Value="0">全部</asp:ListItem></asp:DropDownList>
    <a href="../worklog/Project_Addedit.aspx?returnurl=dept_log">新建项目</a></p>
<asp:GridView ID="gv_list" runat="server" DataSourceID="sds" AutoGenerateColumns="false" DataKeyNames="id">
    <Columns>
        <asp:BoundField DataField="projectname" HeaderText="部门(项目)" />
        <asp:BoundField DataField="mgrname" HeaderText="负责人" />
        <asp:BoundField DataField="username" HeaderText="建立人" />
        <asp:BoundField DataField="lastupdateby" HeaderText="最后修改" />
        <asp:HyperLinkField Text="设置部门和负责人" DataNavigateUrlFields="id" DataNavigateUrlFormatString="update_dept_log.aspx?id={0}" />
        <asp:HyperLinkField Text="更换建立人" DataNavigateUrlFields="id" DataNavigateUrlFormatString="change_owner.aspx?pid={0}" />
        <asp:HyperLinkField Text="编辑" DataNavigateUrlFields="id" DataNavigateUrlFormatString="../worklog/Project_Addedit.aspx?pid={0}&amp;returnurl=dept_log" />
    </Columns>
    <EmptyDataTemplate>没有项目。</EmptyDataTemplate>
</asp:GridView>
<asp:SqlDataSource ID="sds" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
    SelectCommand="select id, projectname, mgrname, username, lastupdateby from worklog_projects where @mgrid=0 or mgrid=@mgrid order by projectname">
    <SelectParameters><asp:ControlParameter Name="mgrid" ControlID="ddl_mgr" PropertyName="SelectedValue" Type="Int32" /></SelectParameters>
</asp:SqlDataSource>
</asp:Content>
