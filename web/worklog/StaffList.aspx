<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.Worklog.StaffList" Title="通讯录" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>通讯录</h2>
    <ul class="menu">
        <li class="<%= IsHover("") %>"><a href="StaffList.aspx">全部</a></li>
        <asp:Repeater ID="rpt_dept" runat="server">
            <ItemTemplate><li class="<%# IsHover(Eval("catname")) %>"><a href="StaffList.aspx?dept=<%# Server.UrlEncode(Eval("catname").ToString()) %>"><%# Eval("catname") %></a></li></ItemTemplate>
        </asp:Repeater>
    </ul>
    <p>姓名 <asp:TextBox ID="txt_username" runat="server" /> <asp:Button ID="Button1" runat="server" Text="搜索" OnClick="Button1_Click" /></p>
    <table class="staff">
        <tr><th></th><th>姓名</th><th>用户名</th><th>部门</th><th>职务</th><th>办公室</th><th>电话</th><th>传真</th><th>工号</th><th></th></tr>
        <asp:Repeater ID="rpt_users" runat="server">
            <ItemTemplate>
                <tr>
                    <td><img src="<%# Eval("avtor") %>" width="32" height="32" /></td>
                    <td><a href="UserDetail.aspx?id=<%# Eval("uid") %>"><%# Eval("displayname") %></a><%# Eval("ismgr").ToString() == "1" ? " (经理)" : "" %><%# Eval("issec").ToString() == "1" ? " (秘书)" : "" %></td>
                    <td><%# Eval("username") %></td>
                    <td><%# Eval("Department") %></td>
                    <td><%# Eval("title") %></td>
                    <td><%# Eval("Office") %></td>
                    <td><%# Eval("tel") %></td>
                    <td><%# Eval("fax") %></td>
                    <td><%# Eval("staffcode") %></td>
                    <td><a href="SendMsg.aspx?username=<%# Server.UrlEncode(Eval("displayname").ToString()) %>">发消息</a></td>
                </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
</asp:Content>
