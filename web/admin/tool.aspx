<%@ Page Title="系统维护" Language="C#" MasterPageFile="Admin.master" Inherits="Helpdesk.Admin.Setting_Tool" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p><asp:Button ID="btn_clear" runat="server" Text="清空临时文件" OnClick="btn_clear_ext_Click" /></p>
<p><asp:Button ID="btn_del" runat="server" Text="清空系统数据(保留 keep_db.txt 中的表)" OnClick="btn_del_ext_Click" OnClientClick="return confirm('确定清空数据?');" /></p>
<p><asp:Button ID="btn_back" runat="server" Text="备份数据库" OnClick="btn_back_ext_Click" /></p>
<p><asp:Button ID="btn_install" runat="server" Text="重新安装数据库" OnClick="btn_install_ext_Click" OnClientClick="return confirm('确定重新安装?');" /></p>
</asp:Content>
