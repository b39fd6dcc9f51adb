<%@ Page Language="C#" Inherits="Worklog.Worklog.ajax.weeklyreport_getdt" %>
