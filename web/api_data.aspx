<%@ Page Language="C#" Inherits="api_data" %>
