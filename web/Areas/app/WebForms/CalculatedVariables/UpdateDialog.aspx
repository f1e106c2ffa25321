<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/PopupPage.Master" Inherits="CalculatedVariables_UpdateDialog" %>
<%@ Register TagPrefix="recodedVariables" TagName="Attributes" Src="~/Areas/app/WebForms/RecodedVariables/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="calculatedVariables" TagName="Expression" Src="~/Areas/app/WebForms/CalculatedVariables/Controls/Expression.ascx" %>
<%@ Register TagPrefix="calculatedVariables" TagName="PickLists" Src="~/Areas/app/WebForms/CalculatedVariables/Controls/PickLists.ascx" %>
<%@ Register TagPrefix="variables" TagName="Finder" Src="~/Areas/app/WebForms/Variables/Controls/Finder.ascx" %>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <recodedVariables:Attributes ID="Attributes" runat="server" OnGetData="Attributes_GetData" />
    <calculatedVariables:Expression ID="Expression" runat="server" OnGetData="GetEntity" />
    <calculatedVariables:PickLists ID="PickListElements" runat="server" OnGetData="PickListElements_GetData" />
    <variables:Finder ID="VariableFinder" runat="server" OnGetData="VariableFinder_GetData" OnIsIncluded="VariableFinder_IsIncluded" OnItemAdded="VariableFinder_ItemAdded" OnItemRemoved="VariableFinder_ItemRemoved" />
</asp:Content>
