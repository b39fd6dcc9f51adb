<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.worklog.Calendar_My" Title="我的日程" %>
<%@ Register TagPrefix="DayPilot" Namespace="DayPilot.Web.Ui" Assembly="worklog" %>
<asp:Content ContentPlaceHolderID="head" runat="server">
    <script src="../js/worklog.js"></script>
    <script>
        function newEvent(start, end, type) {
            ModalShow('_new.aspx?start=' + start + '&end=' + end + (type ? '&eventtype=' + type : ''), type ? '新建会议' : '新建事件',
                function (result) { if (result == 'OK') dpc1.commandCallBack('refresh'); });
        }
    </script>
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p>在日历上拖选时间段新建事件或会议;拖动事件可移动,拖动下边缘可改时长,双击可改名。
        <a href="../Portal/TabSecrity.aspx?uid=<%=_uid %>" target="_blank">共享设置</a>
        <a href="Cal_Help.aspx" target="_blank">帮助</a></p>
    <table>
        <tr>
            <td style="vertical-align:top;width:200px">
                <DayPilot:DayPilotNavigator ID="DayPilotNavigator1" runat="server" BoundDayPilotID="DayPilotCalendar1" />
            </td>
            <td style="vertical-align:top">
                <DayPilot:DayPilotCalendar ID="DayPilotCalendar1" runat="server" ViewType="Week" ClientObjectName="dpc1"
                    DataStartField="starttime" DataEndField="endtime" DataTextField="name" DataValueField="id" DataTagFields="color,eventtype,buid"
                    ContextMenuSelectionID="DayPilotMenuSelection"
                    OnBeforeEventRender="DayPilotCalendar1_BeforeEventRender" OnCommand="DayPilotCalendar1_Command"
                    OnEventDelete="DayPilotCalendar1_EventDelete" OnEventEdit="DayPilotCalendar1_EventEdit"
                    OnEventMove="DayPilotCalendar1_EventMove" OnEventResize="DayPilotCalendar1_EventResize" />
            </td>
        </tr>
    </table>
    <DayPilot:DayPilotMenu ID="DayPilotMenuSelection" runat="server">
        <DayPilot:MenuItem runat="server" Text="新建事件" JavaScript="newEvent(selection.start, selection.end, '');" />
        <DayPilot:MenuItem runat="server" Text="新建会议" JavaScript="newEvent(selection.start, selection.end, 'meeting');" />
    </DayPilot:DayPilotMenu>
</asp:Content>
