<%@ Control Language="C#" Inherits="DotNetNuke.Modules.CylaTo.AdminOptions" %>
<asp:Repeater ID="rpOptionValH" runat="server" />
<asp:Repeater ID="rpOptionVal" runat="server" />
<asp:Repeater ID="rpOptionValLang" runat="server" />
<asp:Repeater ID="rpOptionValF" runat="server" OnItemCommand="CtrlOptionItemCommand" />
