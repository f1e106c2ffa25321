<%@ Control Language="C#" Inherits="Tests_TestUpdateSubItemControl" %>
<asp:TextBox ID="IdText" runat="server" />
<asp:TextBox ID="NameText" runat="server" />
<asp:Button ID="SaveButton" runat="server" Text="<%$ Resources:Labels, Save.Text %>" OnClick="Save_Click" />
