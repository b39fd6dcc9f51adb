<%@ Page Language="C#" Inherits="Worklog.worklog.ajax.ajax_setread" %>
