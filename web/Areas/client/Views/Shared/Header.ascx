<%@ Control Language="C#" Inherits="CymeVik.Web.Services.Areas.client.Views.Shared.Header" %>
<div class="header">
    <ul id="ApplicationMenu" runat="server">
        <li id="HomeMenuItem" runat="server"></li>
        <li id="WorkbenchMenuItem" runat="server"></li>
        <li id="DataSetsMenuItem" runat="server"></li>
        <li id="ProjectsMenuItem" runat="server"></li>
        <li id="ReportsMenuItem" runat="server"></li>
        <li id="MedicationsMenuItem" runat="server"></li>
        <li id="SystemSetupMenuItem" runat="server"></li>
        <li id="SystemAdministrationMenuItem" runat="server"></li>
    </ul>
    <ul id="SystemMenu" runat="server">
        <li><stxButton:LinkButton ID="MyAccountButton" runat="server" Text="<%$ Resources:Pages, account.settings.Text %>" /></li>
        <li><asp:LinkButton ID="NewUiButton" runat="server" OnClick="NewUiButton_Click" /></li>
    </ul>
</div>
