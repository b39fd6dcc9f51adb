<%@ Control Language="C#" Inherits="Dotnet.Controls.HtmlEdit" %>
<asp:Panel ID="pnlmodule" runat="server" />
<asp:TextBox ID="content" runat="server" TextMode="MultiLine" Rows="10" Columns="80" />
