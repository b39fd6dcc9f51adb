<%@ Page Language="C#" Inherits="Appform.m.ajx.del" %>
