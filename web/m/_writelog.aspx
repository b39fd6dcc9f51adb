<%@ Page Language="C#" MasterPageFile="m.master" Inherits="Worklog.m._writelog" Title="写日志" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p>项目 <asp:DropDownList ID="ddl_projectlist" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_projectlist_Project" /></p>
    <p>类别 <asp:DropDownList ID="ddl_categoryList" runat="server" /></p>
    <p>日期 <asp:TextBox ID="txt_entrydate" runat="server" /></p>
    <p>用时 <asp:DropDownList ID="txt_during" runat="server"><asp:ListItem>0.5</asp:ListItem><asp:ListItem Selected="True">1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>8</asp:ListItem></asp:DropDownList> 小时</p>
    <p>优先级 <asp:DropDownList ID="ddl_priority" runat="server"><asp:ListItem>普通</asp:ListItem><asp:ListItem>重要</asp:ListItem><asp:ListItem>紧急</asp:ListItem></asp:DropDownList></p>
    <p>类型 <asp:DropDownList ID="rbl_types" runat="server"><asp:ListItem>日志</asp:ListItem><asp:ListItem>计划</asp:ListItem><asp:ListItem>问题反馈</asp:ListItem></asp:DropDownList></p>
    <p><asp:TextBox ID="txt_description" runat="server" TextMode="MultiLine" Rows="5" /></p>
    <p>附件 <asp:TextBox ID="txt_attach" runat="server" /></p>
    <p><asp:Button ID="btn_add" runat="server" Text="提交" OnClick="AddEntry_Click" /></p>
</asp:Content>
