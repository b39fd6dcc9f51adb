<%@ Page Language="C#" Inherits="Worklog.Worklog.ajax_delete" %>
