<%@ Control Language="C#" Inherits="Worklog.UserControls.Casddl" %>
<asp:DropDownList ID="ddl_projectname" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_projectname_SelectedIndexChanged" />
<asp:DropDownList ID="ddl_catname" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_catname_SelectedIndexChanged" />
