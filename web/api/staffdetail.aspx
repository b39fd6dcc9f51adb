<%@ Page Language="C#" Inherits="Worklog.api.staffdetail" %>
