<%@ Page Language="C#" %>
<%@ Register TagPrefix="cylato" TagName="AdminOptions" Src="~/src/AdminOptions.ascx" %>
<html><body><form runat="server"><cylato:AdminOptions runat="server" /></form></body></html>
