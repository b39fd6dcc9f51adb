<%@ Page Title="首页" Language="C#" MasterPageFile="Admin.master" Inherits="Vote.Admin.Default" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p>网站路径: <asp:Label ID="lb_path" runat="server" /></p>
    <p><asp:Label ID="lt_copyright" runat="server" /></p>
</asp:Content>
