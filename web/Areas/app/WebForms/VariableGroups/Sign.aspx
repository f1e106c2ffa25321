<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="VariableGroups_Sign" %>
<%@ Register TagPrefix="subjects" TagName="DataCollectionSummary" Src="~/Areas/app/WebForms/Subjects/Controls/DataCollectionSummary.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, variablegroups.sign.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:SaveAndReturnButton runat="server" />
    <stxToolbar:CancelButton runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
    <subjects:DataCollectionSummary ID="DataCollectionSummary" runat="server" OnGetData="GetEntity" EditMode="true" />
</asp:Content>
