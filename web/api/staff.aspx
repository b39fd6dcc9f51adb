<%@ Page Language="C#" Inherits="Worklog.api.staff" %>
