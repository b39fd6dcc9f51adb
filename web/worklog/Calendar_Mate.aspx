<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.worklog.Calendar_Mate" Title="同事日程" %>
<%@ Register TagPrefix="DayPilot" Namespace="DayPilot.Web.Ui" Assembly="worklog" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr>
            <td style="vertical-align:top;width:220px">
                <asp:Repeater ID="rpt_users" runat="server" OnItemCommand="rpt_users_ItemCommand">
                    <ItemTemplate>
                        <div class="mate">
                            <img src='<%# Eval("avtor") %>' width="32" height="32" alt="" />
                            <%# Eval("displayname") %>
                            <asp:LinkButton ID="lb_userinfo" runat="server" CommandName='<%# "userinfo$" + Eval("displayname") %>' CommandArgument='<%# Eval("uid") %>' Text="资料" />
                            <asp:LinkButton ID="lb_calendar" runat="server" CommandName='<%# "calendar$" + Eval("displayname") %>' CommandArgument='<%# Eval("uid") %>' Text="日程" />
                            <br /><%# Eval("email") %>
                        </div>
                    </ItemTemplate>
                </asp:Repeater>
            </td>
            <td style="vertical-align:top">
                <asp:Panel ID="ph_search" runat="server">
                    日期 <asp:TextBox ID="txt_day" runat="server" />
                    <asp:DropDownList ID="ddl_day" runat="server">
                        <asp:ListItem Value="1">1天</asp:ListItem>
                        <asp:ListItem Value="2" Selected="True">2天</asp:ListItem>
                        <asp:ListItem Value="3">3天</asp:ListItem>
                        <asp:ListItem Value="7">7天</asp:ListItem>
                    </asp:DropDownList>
                    <asp:Button ID="txt_search" runat="server" Text="查看" OnClick="txt_search_Click" />
                </asp:Panel>
                <asp:Panel ID="pnl_userinfo" runat="server" />
                <asp:Panel ID="pnl_calendar" runat="server">
                    <h3><asp:Label ID="lbl_currentname" runat="server" /> 的公开日程</h3>
                    <DayPilot:DayPilotCalendar ID="dpc" runat="server" Days="2" Visible="false" DataTagFields="color"
                        OnBeforeEventRender="DayPilotCalendar1_BeforeEventRender" />
                </asp:Panel>
            </td>
        </tr>
    </table>
</asp:Content>
