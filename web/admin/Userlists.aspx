<%@ Page Language="C#" MasterPageFile="AdMaster.master" Inherits="Book.Admin.Userlists" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p>部门 <asp:DropDownList ID="ddl_dept" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="">全部</asp:ListItem></asp:DropDownList>
    姓名 <asp:TextBox ID="txtsearchname" runat="server" /> <asp:Button ID="Button1" runat="server" Text="查询" />
    每页 <asp:DropDownList ID="ddl_pagesize" runat="server" AutoPostBack="true"><asp:ListItem>20</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem></asp:DropDownList>
    <asp:Button ID="btn_del" runat="server" Text="删除" OnClick="btn_del_Click" />
    <asp:Button ID="btn_update" runat="server" Text="更新" OnClick="btn_update_Click" /></p>
<asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false" AllowPaging="true">
    <Columns>
        <asp:TemplateField><ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="编号"><ItemTemplate><asp:Label ID="Label1" runat="server" Text='<%# Eval("uid") %>' /></ItemTemplate></asp:TemplateField>
        <asp:HyperLinkField DataNavigateUrlFields="uid" DataNavigateUrlFormatString="EditUser.aspx?id={0}" DataTextField="username" HeaderText="登录名" />
        <asp:BoundField DataField="displayname" HeaderText="姓名" />
        <asp:TemplateField HeaderText="电话"><ItemTemplate> <asp:TextBox ID="txt_tel" runat="server" Text='<%# Eval("tel") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="部门"><ItemTemplate> <asp:TextBox ID="txt_dept" runat="server" Text='<%# Eval("Department") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="邮件"><ItemTemplate> <asp:TextBox ID="txt_email" runat="server" Text='<%# Eval("email") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="工号"><ItemTemplate> <asp:TextBox ID="txt_staffcode" runat="server" Text='<%# Eval("staffcode") %>' /></ItemTemplate></asp:TemplateField>
        <asp:HyperLinkField DataNavigateUrlFields="uid" DataNavigateUrlFormatString="setright.aspx?id={0}" Text="角色" />
    </Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
    SelectCommand="select uid, username, displayname, tel, Department, email, staffcode from users_users where (@key='' or username+displayname like '%'+@key+'%') and (@dept='' or Department=@dept) order by uid desc">
    <SelectParameters>
        <asp:ControlParameter Name="key" ControlID="txtsearchname" PropertyName="Text" Type="String" ConvertEmptyStringToNull="false" />
        <asp:ControlParameter Name="dept" ControlID="ddl_dept" PropertyName="SelectedValue" Type="String" ConvertEmptyStringToNull="false" />
    </SelectParameters>
</asp:SqlDataSource>
</asp:Content>
