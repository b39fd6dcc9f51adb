<%@ Page Language="C#" MasterPageFile="AdMaster.master" Inherits="Book.Admin.AdConfig" Title="AD 设置" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p><asp:CheckBox ID="usead" runat="server" Text="使用 AD 验证" AutoPostBack="true" OnCheckedChanged="usead_CheckedChanged" /></p>
    <asp:Panel ID="pnl" runat="server">
        <p>app_data/ad.xml</p>
        <p><asp:TextBox ID="txt_ad" runat="server" TextMode="MultiLine" Rows="12" Columns="80" /></p>
        <p><asp:Button ID="Button3" runat="server" Text="测试" OnClick="ad_Click" /></p>
    </asp:Panel>
    <p><asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" /></p>
</asp:Content>
