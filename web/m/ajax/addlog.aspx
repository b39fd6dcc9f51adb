<%@ Page Language="C#" Inherits="Worklog.m.ajax.addlog" %>
