<%@ Control Language="C#" Inherits="Worklog.UserControls.basicuserinfo" %>
<div class="userinfo">
    <img src="<%=avtor %>" width="48" height="48" alt="" />
    <b><%=HttpUtility.HtmlEncode(displayname) %></b> <%=HttpUtility.HtmlEncode(department) %> <%=HttpUtility.HtmlEncode(tel) %>
</div>
