<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.worklog.Report_Submit" %>
<%@ Register Src="~/usercontrols/Rpt.ascx" TagPrefix="uc" TagName="Rpt" %>
<script runat="server">
    // 只取当前用户自己的总结
    protected void ds_report_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
    {
        e.Command.Parameters["@uid"].Value = UserHelper.GetUserId;
    }
    protected void ds_submit_Inserting(object sender, SqlDataSourceCommandEventArgs e)
    {
        e.Command.Parameters["@uid"].Value = UserHelper.GetUserId;
    }
    protected void btn_submit_Click(object sender, EventArgs e)
    {
        if (ddl_report.SelectedValue != "")
        {
            ds_submit.Insert();
            Helper.Result(this, "提交成功");
        }
    }
</script>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:Rpt ID="rpt1" runat="server" CurrentIndex="2" />
<h3>提交总结</h3>
<p>总结 <asp:DropDownList ID="ddl_report" runat="server" DataSourceID="ds_report" DataTextField="title" DataValueField="id" />
    审阅人 <asp:DropDownList ID="ddl_toid" runat="server" DataSourceID="ds_users" DataTextField="displayname" DataValueField="uid" />
    <asp:Button ID="btn_submit" runat="server" Text="提交审阅" OnClick="btn_submit_Click" /></p>
<asp:SqlDataSource ID="ds_report" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>" OnSelecting="ds_report_Selecting"
    SelectCommand="select id, title from worklog_report where uid=@uid order by createdate desc">
    <SelectParameters><asp:Parameter Name="uid" Type="Int32" /></SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="ds_users" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
    SelectCommand="select uid, displayname from users_users order by uid" />
<asp:SqlDataSource ID="ds_submit" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>" OnInserting="ds_submit_Inserting"
    InsertCommand="insert into worklog_commlog (rid, toid, isprocess) values (@rid, @toid, 0); update worklog_report set commstatus=-1, subject=isnull(subject, title), contents=isnull(contents, summary) where id=@rid and uid=@uid">
    <InsertParameters>
        <asp:ControlParameter Name="rid" ControlID="ddl_report" PropertyName="SelectedValue" Type="Int32" />
        <asp:ControlParameter Name="toid" ControlID="ddl_toid" PropertyName="SelectedValue" Type="Int32" />
        <asp:Parameter Name="uid" Type="Int32" />
    </InsertParameters>
</asp:SqlDataSource>
</asp:Content>
