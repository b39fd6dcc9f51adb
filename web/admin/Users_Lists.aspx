<%@ Page Title="用户" Language="C#" MasterPageFile="Admin.master" Inherits="Vote.Admin.Users_Lists" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p>部门 <asp:DropDownList ID="ddl_dept" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="">全部</asp:ListItem></asp:DropDownList>
    姓名 <asp:TextBox ID="txtsearchname" runat="server" /> <asp:Button ID="btn_search" runat="server" Text="查询" />
    <a href="Users_EditUser.aspx">添加用户</a>
    <asp:LinkButton ID="btn_del" runat="server" OnClientClick="setids('cb_id'); return confirm('确定删除选中的用户?');" OnClick="btn_del_Click">删除</asp:LinkButton>
    <asp:LinkButton ID="btn_export" runat="server" OnClick="btn_export_Click">导出</asp:LinkButton>
    <a href="#" onclick="setids('cb_id'); window.open('EditUser_batch.aspx?uids=' + $('#hf_ids').val()); return false;">批量编辑</a>
    <a href="#" onclick="setids('cb_id'); window.open('User_MoveDept.aspx?uids=' + $('#hf_ids').val()); return false;">移动部门</a>
    <a href="#" onclick="setids('cb_id'); window.open('Users_SetRight.aspx?uids=' + $('#hf_ids').val()); return false;">设置角色</a>
    <input type="hidden" id="hf_ids" name="hf_ids" /></p>
<asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false" DataKeyNames="uid">
    <Columns>
        <asp:TemplateField><ItemTemplate><input type="checkbox" name="cb_id" value="<%# Eval("uid") %>" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="username" HeaderText="登录名" />
        <asp:BoundField DataField="displayname" HeaderText="姓名" />
        <asp:BoundField DataField="Department" HeaderText="部门" />
        <asp:BoundField DataField="email" HeaderText="邮件" />
        <asp:BoundField DataField="tel" HeaderText="电话" />
        <asp:BoundField DataField="staffcode" HeaderText="工号" />
        <asp:HyperLinkField DataNavigateUrlFields="uid" DataNavigateUrlFormatString="Users_EditUser.aspx?id={0}" Text="编辑" />
        <asp:HyperLinkField DataNavigateUrlFields="uid" DataNavigateUrlFormatString="Users_SetRight.aspx?id={0}" Text="角色" />
    </Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
    SelectCommand="select uid, username, displayname, Department, email, tel, staffcode from users_users where (@key='' or username+displayname like '%'+@key+'%') and (@dept='' or Department=@dept) order by uid desc">
    <SelectParameters>
        <asp:ControlParameter Name="key" ControlID="txtsearchname" PropertyName="Text" Type="String" ConvertEmptyStringToNull="false" />
        <asp:ControlParameter Name="dept" ControlID="ddl_dept" PropertyName="SelectedValue" Type="String" ConvertEmptyStringToNull="false" />
    </SelectParameters>
</asp:SqlDataSource>
<h3>批量添加</h3>
<table id="Table1" runat="server">
    <tr><td>登录名</td><td>密码</td><td>姓名</td><td>部门</td><td>邮件</td><td>电话</td><td>工号</td></tr>
</table>
<asp:Button ID="btn_addbatch" runat="server" Text="批量添加" OnClick="btn_addbatch_Click" />
</asp:Content>
