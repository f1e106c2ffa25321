<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="VariableGroups_Import" %>
<%@ Register TagPrefix="variableGroups" TagName="Import" Src="~/Areas/app/WebForms/VariableGroups/Controls/Import.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, variablegroups.import.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:ToolbarImageButton ID="ImportButton" runat="server" ResourceKey="Import" OnClick="ImportButton_Click" />
    <stxToolbar:ToolbarImageButton ID="CancelButton" runat="server" ResourceKey="Cancel" OnClick="CancelButton_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:PageDescriptionPanel ID="PageDescriptionPanel1" runat="server" ItemId="variablegroups.import" />
    <asp:ValidationSummary runat="server" />
    <variableGroups:Import ID="VariableGroupImport" runat="server" />
</asp:Content>
