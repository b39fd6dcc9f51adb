<%@ Page Language="C#" Inherits="Portal.Portal.TabSecrity" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>日程共享设置</title>
    <link href="../css/style.css" rel="stylesheet" />
</head>
<body>
<form id="form1" runat="server">
<div class="box">
    <h2>日程共享设置</h2>
    <p><asp:CheckBox ID="cb_defaultpub" runat="server" Text="新建的日程默认公开" AutoPostBack="true" OnCheckedChanged="cb_defaultpub_CheckedChanged" /></p>
    <p><asp:CheckBox ID="cb_allowdept" runat="server" Text="查看本部门同事的公开日程" AutoPostBack="true" OnCheckedChanged="cb_allowdept_CheckedChanged" /></p>
    <p>以下用户或角色也可以查看我的公开日程:<asp:HyperLink ID="hl_addright" runat="server" Text="添加" /></p>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataSourceID="SqlDataSource1" DataKeyNames="id" EmptyDataText="尚未授权给任何用户或角色">
        <Columns>
            <asp:BoundField DataField="name" HeaderText="用户/角色" />
            <asp:BoundField DataField="attribute" HeaderText="类型" />
            <asp:CommandField ShowDeleteButton="true" DeleteText="删除" />
        </Columns>
    </asp:GridView>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
        SelectCommand="select id, name, attribute from worklog_outlook_secrity where uid=@uid order by id"
        DeleteCommand="delete from worklog_outlook_secrity where id=@id" OnDeleted="SqlDataSource1_Deleted">
        <SelectParameters><asp:QueryStringParameter Name="uid" QueryStringField="uid" Type="Int32" DefaultValue="0" /></SelectParameters>
        <DeleteParameters><asp:Parameter Name="id" Type="Int32" /></DeleteParameters>
    </asp:SqlDataSource>
</div>
</form>
</body>
</html>
