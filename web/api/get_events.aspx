<%@ Page Language="C#" Inherits="Worklog.API.Get_Events" %>
