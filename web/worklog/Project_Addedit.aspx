<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.Worklog.Project_Addedit" Title="项目" %>
<%@ Register TagPrefix="uc" TagName="proj" Src="~/usercontrols/proj.ascx" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script src="../js/worklog.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:proj ID="proj1" runat="server" CurrentIndex="1" />
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:PlaceHolder ID="ph_back" runat="server"><a href="Project_home.aspx">返回我的项目</a></asp:PlaceHolder>
<asp:PlaceHolder ID="ph_back2" runat="server"><a href="../admin/dept_log.aspx">返回</a></asp:PlaceHolder>
<table>
    <tr><td>项目名称</td><td><asp:TextBox ID="txt_projectname" runat="server" Width="300px" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_projectname" ErrorMessage="请输入项目名称" ValidationGroup="proj" /></td></tr>
    <tr><td>项目描述</td><td><asp:TextBox ID="txt_description" runat="server" TextMode="MultiLine" Rows="4" Width="300px" /></td></tr>
    <tr><td>项目负责人</td><td><asp:DropDownList ID="ddl_projectmgr" runat="server" /></td></tr>
    <tr><td>状态</td><td><asp:RadioButtonList ID="rbl_status" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" /></td></tr>
    <tr><td>可见</td><td><asp:RadioButtonList ID="rbl_visible" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" /></td></tr>
    <tr><td>开始日期</td><td><asp:TextBox ID="txt_startdate" runat="server" /> (yyyy-MM-dd)</td></tr>
    <tr><td>工期(天)</td><td><asp:TextBox ID="txt_during" runat="server" /></td></tr>
    <tr><td>权重</td><td><asp:TextBox ID="txt_rate" runat="server" Text="1" /></td></tr>
    <tr><td>排序</td><td><asp:TextBox ID="txt_porder" runat="server" /></td></tr>
</table>
<asp:Button ID="lb_addProj" runat="server" Text="添加项目" OnClick="Addproj_Click" ValidationGroup="proj" />
<asp:Button ID="btn_edit" runat="server" Text="保存" OnClick="Editproj_Click" ValidationGroup="proj" />
<asp:Button ID="btn_del" runat="server" Text="删除" OnClick="del_Click" CausesValidation="false" OnClientClick="return confirm('确定删除此项目吗?');" />
<asp:Panel ID="pnl_detail" runat="server">
    <h3>项目分类</h3>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
        <asp:ListView ID="ListView1" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="id">
            <LayoutTemplate><table><tr><th>分类</th><th>可见</th><th>排序</th><th></th></tr><tr id="itemPlaceholder" runat="server" /></table></LayoutTemplate>
            <ItemTemplate><tr><td><%# Server.HtmlEncode(Eval("catname").ToString()) %></td><td><%# Eval("visible") %></td><td><%# Eval("orderid") %></td>
                <td><asp:LinkButton ID="lb_edit" runat="server" CommandName="Edit" Text="编辑" Visible="<%# isshow %>" />
                    <asp:LinkButton ID="lb_delete" runat="server" CommandName="Delete" Text="删除" Visible="<%# isshow %>" OnClientClick="return confirm('确定删除吗?');" /></td></tr></ItemTemplate>
            <EditItemTemplate><tr><td><asp:TextBox ID="txt_editcat" runat="server" Text='<%# Bind("catname") %>' /></td>
                <td><asp:DropDownList ID="ddl_editvisible" runat="server" SelectedValue='<%# Bind("visible") %>'><asp:ListItem>可见</asp:ListItem><asp:ListItem>隐藏</asp:ListItem></asp:DropDownList></td>
                <td><asp:TextBox ID="txt_editorder" runat="server" Width="40px" Text='<%# Bind("orderid") %>' /></td>
                <td><asp:LinkButton ID="lb_update" runat="server" CommandName="Update" Text="保存" /> <asp:LinkButton ID="lb_cancel" runat="server" CommandName="Cancel" Text="取消" /></td></tr></EditItemTemplate>
            <EmptyDataTemplate>还没有分类</EmptyDataTemplate>
        </asp:ListView>
        <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
            SelectCommand="select id, catname, visible, orderid from worklog_projectcat where pid=@pid order by orderid asc, id asc"
            UpdateCommand="update worklog_projectcat set catname=@catname, visible=@visible, orderid=@orderid where id=@id"
            DeleteCommand="delete from worklog_projectcat where id=@id">
            <SelectParameters><asp:QueryStringParameter Name="pid" QueryStringField="pid" Type="Int32" /></SelectParameters>
            <UpdateParameters><asp:Parameter Name="catname" /><asp:Parameter Name="visible" /><asp:Parameter Name="orderid" Type="Int32" /><asp:Parameter Name="id" Type="Int32" /></UpdateParameters>
            <DeleteParameters><asp:Parameter Name="id" Type="Int32" /></DeleteParameters>
        </asp:SqlDataSource>
        分类 <asp:TextBox ID="txt_catname" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txt_catname" ErrorMessage="请输入分类名称" ValidationGroup="cat" />
        <asp:DropDownList ID="ddl_visible" runat="server"><asp:ListItem>可见</asp:ListItem><asp:ListItem>隐藏</asp:ListItem></asp:DropDownList>
        排序 <asp:TextBox ID="txt_orderid" runat="server" Width="40px" Text="0" />
        <asp:LinkButton ID="lb_addcat" runat="server" Text="添加分类" OnClick="lb_addcat_Click" ValidationGroup="cat" />
    </ContentTemplate></asp:UpdatePanel>
    <h3>项目人员</h3>
    <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
        <div id="div_add" runat="server"><a href="javascript:void(0)" onclick="window.open('Project_AddMembers.aspx?pid=<%=pid %>','addmembers','width=760,height=520')">添加项目人员</a></div>
        <asp:ListView ID="lv_member" runat="server" DataSourceID="SqlDataSource2" DataKeyNames="id">
            <LayoutTemplate><table><tr><th>姓名</th><th>用户名</th><th>部门</th><th></th></tr><tr id="itemPlaceholder" runat="server" /></table></LayoutTemplate>
            <ItemTemplate><tr><td><%# Server.HtmlEncode(Eval("displayname").ToString()) %></td><td><%# Server.HtmlEncode(Eval("username").ToString()) %></td><td><%# Server.HtmlEncode(Eval("Department").ToString()) %></td>
                <td><asp:LinkButton ID="lb_delete" runat="server" CommandName="Delete" Text="移除" Visible="<%# isshow %>" OnClientClick="return confirm('确定移除吗?');" /></td></tr></ItemTemplate>
            <EmptyDataTemplate>还没有项目人员</EmptyDataTemplate>
        </asp:ListView>
        <asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
            SelectCommand="select worklog_projectmembers.id, users_users.username, users_users.displayname, users_users.Department from worklog_projectmembers inner join users_users on worklog_projectmembers.uid=users_users.uid where worklog_projectmembers.pid=@pid order by users_users.Department, users_users.displayname"
            DeleteCommand="delete from worklog_projectmembers where id=@id">
            <SelectParameters><asp:QueryStringParameter Name="pid" QueryStringField="pid" Type="Int32" /></SelectParameters>
            <DeleteParameters><asp:Parameter Name="id" Type="Int32" /></DeleteParameters>
        </asp:SqlDataSource>
    </ContentTemplate></asp:UpdatePanel>
</asp:Panel>
</asp:Content>
