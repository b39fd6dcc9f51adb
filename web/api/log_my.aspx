<%@ Page Language="C#" Inherits="Worklog.API.Log_My" %>
