<%@ Control Language="C#" Inherits="SystemConfiguration_Controls_SystemTools" %>
<asp:LinkButton runat="server" Text="<%$ Resources:Labels, Clear.Text %>" OnClick="ClearTangoExchangeRateCache_Click" />
<asp:LinkButton runat="server" Text="<%$ Resources:Labels, Clear.Text %>" OnClick="ClearTangoRewardCardCache_Click" />
