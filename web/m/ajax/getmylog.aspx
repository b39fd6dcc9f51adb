<%@ Page Language="C#" Inherits="Worklog.m.ajax.GetMyLog" %>
