<%@ Page Language="C#" Inherits="Worklog.m.ajax.get_log" %>
