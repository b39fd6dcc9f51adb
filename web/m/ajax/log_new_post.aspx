<%@ Page Language="C#" Inherits="Worklog.m.ajax.log_new_post" %>
