<%@ Page Language="C#" MasterPageFile="m.master" Inherits="Worklog.m.New" Title="写日志" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="up_area" runat="server">
        <ContentTemplate>
            <p>项目 <asp:DropDownList ID="ddl_projectlist" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_projectlist_Project" /></p>
            <p>类别 <asp:DropDownList ID="ddl_categoryList" runat="server" /></p>
        </ContentTemplate>
    </asp:UpdatePanel>
    <p>日期 <asp:TextBox ID="txt_entrydate" runat="server" /></p>
    <p>用时 <input name="total" value="1" size="4" /> 小时</p>
    <p>优先级 <asp:RadioButtonList ID="ddl_priority" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Selected="True">普通</asp:ListItem><asp:ListItem>重要</asp:ListItem><asp:ListItem>紧急</asp:ListItem></asp:RadioButtonList></p>
    <p>类型 <asp:RadioButtonList ID="rbl_types" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Selected="True">日志</asp:ListItem><asp:ListItem>计划</asp:ListItem><asp:ListItem>问题反馈</asp:ListItem></asp:RadioButtonList></p>
    <p><asp:TextBox ID="txt_description" runat="server" TextMode="MultiLine" Rows="5" /></p>
    <p>附件 <input type="file" name="file1" /> <input type="file" name="file2" /></p>
    <p><asp:Button ID="btn_add" runat="server" Text="提交" OnClick="Add_Click" /></p>
</asp:Content>
