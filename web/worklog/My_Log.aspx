<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.Worklog.My_Log" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="../js/worklog.js"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<h3>写项目日志</h3>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<table>
    <tr><td>项目</td><td>
        <asp:DropDownList ID="ddl_projectlist" runat="server" AutoPostBack="true" AppendDataBoundItems="true" OnSelectedIndexChanged="ddl_projectlist_Project">
            <asp:ListItem Value="">==请选择项目==</asp:ListItem>
        </asp:DropDownList>
        类别 <asp:DropDownList ID="ddl_categoryList" runat="server" OnSelectedIndexChanged="ddl_categoryList_SelectedIndexChanged" /></td></tr>
    <tr><td>日期</td><td><asp:TextBox ID="txt_entrydate" runat="server" />
        用时 <asp:DropDownList ID="txt_during" runat="server">
            <asp:ListItem>0.5</asp:ListItem><asp:ListItem Selected="True">1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem>
            <asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>7</asp:ListItem><asp:ListItem>8</asp:ListItem>
        </asp:DropDownList> 小时
        优先级 <asp:DropDownList ID="ddl_priority" runat="server"><asp:ListItem>一般</asp:ListItem><asp:ListItem>重要</asp:ListItem><asp:ListItem>紧急</asp:ListItem></asp:DropDownList></td></tr>
    <tr><td>类型</td><td><asp:RadioButtonList ID="rbl_types" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Selected="True">日志</asp:ListItem><asp:ListItem>计划</asp:ListItem><asp:ListItem>问题反馈</asp:ListItem></asp:RadioButtonList></td></tr>
    <tr><td>内容</td><td><asp:TextBox ID="txt_description" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td></tr>
    <tr><td>附件</td><td><asp:TextBox ID="txt_attach" runat="server" CssClass="txt_attach" style="display:none" />
        <span id="atta"></span> <a href="javascript:void(0)" onclick="Pop('../SimlpeUploadFile.aspx?f=worklog','420','200','上传附件')">上传附件</a></td></tr>
    <tr><td></td><td><asp:LinkButton ID="AddEntry" runat="server" Text="提交日志" OnClick="AddEntry_Click" /></td></tr>
</table>
</ContentTemplate></asp:UpdatePanel>
<h3>我的日志</h3>
<p>从 <asp:TextBox ID="txt_from" runat="server" onchange="setdtcookie('cookielogdt1',this.value)" /> 到 <asp:TextBox ID="txt_end" runat="server" onchange="setdtcookie('cookielogdt2',this.value)" />
    关键字 <asp:TextBox ID="txt_key" runat="server" />
    <asp:DropDownList ID="ddl_priority2" runat="server"><asp:ListItem Value="">所有优先级</asp:ListItem><asp:ListItem>一般</asp:ListItem><asp:ListItem>重要</asp:ListItem><asp:ListItem>紧急</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="ddl_types2" runat="server"><asp:ListItem Value="">所有类型</asp:ListItem><asp:ListItem>日志</asp:ListItem><asp:ListItem>计划</asp:ListItem><asp:ListItem>问题反馈</asp:ListItem></asp:DropDownList>
    <asp:Button ID="btn_search" runat="server" Text="查询" OnClick="btn_search_Click" />
    <asp:Button ID="btn_export" runat="server" Text="导出" OnClick="btn_export_click" /></p>
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
<asp:GridView ID="gv_list" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="id" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
    OnRowDataBound="gv_list_RowDataBound" EmptyDataText="没有日志">
    <Columns>
        <asp:BoundField DataField="entrydate" HeaderText="日期" DataFormatString="{0:yyyy-MM-dd}" ApplyFormatInEditMode="true" />
        <asp:BoundField DataField="pname" HeaderText="项目" ReadOnly="true" />
        <asp:BoundField DataField="cname" HeaderText="类别" ReadOnly="true" />
        <asp:BoundField DataField="types" HeaderText="类型" ReadOnly="true" />
        <asp:BoundField DataField="priority" HeaderText="优先级" ReadOnly="true" />
        <asp:BoundField DataField="during" HeaderText="用时" />
        <asp:BoundField DataField="description" HeaderText="内容" />
        <asp:BoundField DataField="attach" HeaderText="附件" HtmlEncode="false" ReadOnly="true" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:Button ID="btn_edit" runat="server" CommandName="Edit" Text="编辑" />
                <asp:Button ID="btn_del" runat="server" CommandName="Delete" Text="删除" OnClientClick="return confirm('确定删除吗？');" />
                <asp:ImageButton ID="ib_lock" runat="server" ToolTip="已考评,不能修改" OnClientClick="return false;" />
            </ItemTemplate>
            <EditItemTemplate>
                <asp:Button ID="btn_update" runat="server" CommandName="Update" Text="保存" />
                <asp:Button ID="btn_cancel" runat="server" CommandName="Cancel" Text="取消" />
            </EditItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>" CancelSelectOnNullParameter="false"
    OnSelecting="SqlDataSource1_Selecting"
    SelectCommand="select * from worklog_project_log where uid=@uid and (@from is null or entrydate>=@from) and (@end is null or entrydate<=@end) and (@key is null or description like '%'+@key+'%') and (@priority is null or priority=@priority) and (@types is null or types=@types) order by entrydate desc, id desc"
    UpdateCommand="update worklog_project_log set entrydate=@entrydate, during=@during, description=@description where id=@id and islock=0"
    DeleteCommand="delete from worklog_project_log where id=@id and islock=0">
    <SelectParameters>
        <asp:Parameter Name="uid" Type="Int32" />
        <asp:ControlParameter Name="from" ControlID="txt_from" PropertyName="Text" />
        <asp:ControlParameter Name="end" ControlID="txt_end" PropertyName="Text" />
        <asp:ControlParameter Name="key" ControlID="txt_key" PropertyName="Text" />
        <asp:ControlParameter Name="priority" ControlID="ddl_priority2" PropertyName="SelectedValue" />
        <asp:ControlParameter Name="types" ControlID="ddl_types2" PropertyName="SelectedValue" />
    </SelectParameters>
    <UpdateParameters>
        <asp:Parameter Name="entrydate" /><asp:Parameter Name="during" /><asp:Parameter Name="description" /><asp:Parameter Name="id" Type="Int32" />
    </UpdateParameters>
    <DeleteParameters><asp:Parameter Name="id" Type="Int32" /></DeleteParameters>
</asp:SqlDataSource>
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
