<%@ Page Language="C#" Inherits="Worklog.API.MyNewLogCat" %>
