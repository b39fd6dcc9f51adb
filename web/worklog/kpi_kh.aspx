<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.worklog.Kpi_Kh" Title="KPI考核" %>
<%@ Register TagPrefix="uc" TagName="kpi" Src="~/usercontrols/kpi.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:kpi ID="kpi1" runat="server" CurrentIndex="0" />
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<table class="kpikh"><tr><td valign="top">
    <asp:ListBox ID="lb_lists" runat="server" Rows="20" Width="180px" AutoPostBack="true" OnSelectedIndexChanged="lb_lists_SelectedIndexChanged" />
</td><td valign="top">
    <asp:DropDownList ID="ddl_year" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_year_SelectedIndexChanged" />年
    <asp:DropDownList ID="ddl_month" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_month_SelectedIndexChanged" />月
    <asp:Panel ID="ph_month" runat="server"><asp:LinkButton ID="lb_w0" runat="server" Visible="false" OnClick="lb_w_Click" /><asp:LinkButton ID="lb_w1" runat="server" Visible="false" OnClick="lb_w_Click" /><asp:LinkButton ID="lb_w2" runat="server" Visible="false" OnClick="lb_w_Click" /><asp:LinkButton ID="lb_w3" runat="server" Visible="false" OnClick="lb_w_Click" /><asp:LinkButton ID="lb_w4" runat="server" Visible="false" OnClick="lb_w_Click" /><asp:LinkButton ID="lb_w5" runat="server" Visible="false" OnClick="lb_w_Click" /></asp:Panel>
    <div style="display:none">
        <asp:TextBox ID="txt_year" runat="server" /><asp:TextBox ID="txt_month" runat="server" /><asp:TextBox ID="txt_weekend" runat="server" /><asp:TextBox ID="txt_sel_uid" runat="server" />
    </div>
    <asp:Repeater ID="rpt_project" runat="server"><ItemTemplate>
        <div class="kpiproj">
            <h4><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("pname"))) %></h4>
            <asp:Repeater ID="rpt_log" runat="server" DataSource='<%# GetDetail(Eval("projid")) %>'><ItemTemplate>
                <div class="kpilog"><%# Eval("entrydate", "{0:yyyy-MM-dd}") %> <%# HttpUtility.HtmlEncode(Convert.ToString(Eval("description"))) %> (<%# Eval("during") %>小时)</div>
            </ItemTemplate></asp:Repeater>
            <%# GetPoint(Eval("projid")) %>
            <asp:HiddenField ID="hf_projid" runat="server" Value='<%# Eval("projid") %>' />
            <asp:HiddenField ID="hf_pname" runat="server" Value='<%# Eval("pname") %>' />
            <asp:HiddenField ID="hf_commusername" runat="server" Value='<%# username %>' />
            <asp:SqlDataSource ID="sds_point" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
                SelectCommand="select 0 as point"
                InsertCommand="declare @kpi_id int
insert into worklog_kpi (khuid, khusername, year, month, weekindex, opdate) select uid, displayname, @year, @month, @weekindex, getdate() from users_users where uid=@khuid
set @kpi_id=scope_identity()
insert into worklog_kpi_point (kpi_id, projid, projname, point, comm, commusername) values (@kpi_id, @projid, @projname, @point, @comm, @commusername)">
                <InsertParameters>
                    <asp:ControlParameter Name="khuid" ControlID="txt_sel_uid" PropertyName="Text" Type="Int32" />
                    <asp:ControlParameter Name="year" ControlID="txt_year" PropertyName="Text" Type="Int32" />
                    <asp:ControlParameter Name="month" ControlID="txt_month" PropertyName="Text" Type="Int32" />
                    <asp:ControlParameter Name="weekindex" ControlID="txt_weekend" PropertyName="Text" Type="Int32" />
                    <asp:ControlParameter Name="projid" ControlID="hf_projid" PropertyName="Value" Type="Int32" />
                    <asp:ControlParameter Name="projname" ControlID="hf_pname" PropertyName="Value" />
                    <asp:ControlParameter Name="point" ControlID="fv_point$ddl_point" PropertyName="SelectedValue" Type="Int32" />
                    <asp:ControlParameter Name="comm" ControlID="fv_point$txt_comm" PropertyName="Text" />
                    <asp:ControlParameter Name="commusername" ControlID="hf_commusername" PropertyName="Value" />
                </InsertParameters>
            </asp:SqlDataSource>
            <asp:PlaceHolder ID="ph_point" runat="server" Visible='<%# !IsPoint(Eval("projid")) %>'>
                <asp:FormView ID="fv_point" runat="server" DataSourceID="sds_point" DefaultMode="Insert" OnItemInserted="fv_point_ItemInserted"><InsertItemTemplate>
                    <asp:DropDownList ID="ddl_point" runat="server">
                        <asp:ListItem Value="10">10分 很给力</asp:ListItem>
                        <asp:ListItem Value="9">9分 干得不错</asp:ListItem>
                        <asp:ListItem Value="8" Selected="True">8分 已阅</asp:ListItem>
                        <asp:ListItem Value="7">7分 有进步</asp:ListItem>
                        <asp:ListItem Value="6">6分 继续努力</asp:ListItem>
                        <asp:ListItem Value="5">5分 待提高</asp:ListItem>
                        <asp:ListItem Value="4">4分 没完成</asp:ListItem>
                        <asp:ListItem Value="3">3分 不理想</asp:ListItem>
                        <asp:ListItem Value="2">2分 不给力</asp:ListItem>
                    </asp:DropDownList>
                    <asp:TextBox ID="txt_comm" runat="server" Width="300px" />
                    <asp:Button ID="btn_point" runat="server" CommandName="Insert" Text="评分" />
                </InsertItemTemplate></asp:FormView>
            </asp:PlaceHolder>
        </div>
    </ItemTemplate></asp:Repeater>
</td></tr></table>
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
