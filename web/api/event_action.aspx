<%@ Page Language="C#" Inherits="Worklog.API.Event_Action" %>
