<%@ Page Language="C#" MasterPageFile="m.master" Inherits="Worklog.m.addcal" Title="日程" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <ul>
    <asp:Repeater ID="rpt_lists" runat="server">
        <ItemTemplate><li><%# Eval("starttime", "{0:HH:mm}") %> <%# Eval("name") %>
            <a href="#" onclick="var li=this.parentNode;$.get('ajx/del.aspx',{id:<%# Eval("id") %>,t:'cal'},function(){li.parentNode.removeChild(li);});return false;">删除</a></li></ItemTemplate>
    </asp:Repeater>
    </ul>
    <p>日期 <asp:TextBox ID="txt_date" runat="server" /></p>
    <p>开始 <asp:TextBox ID="txt_start" runat="server" /> 结束 <asp:TextBox ID="txt_end" runat="server" /></p>
    <p>内容 <asp:TextBox ID="txt_content" runat="server" /></p>
    <p><asp:Button ID="btn_add" runat="server" Text="添加" OnClick="btn_add_Click" /></p>
</asp:Content>
