<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/PopupPage.Master" Inherits="RecodedVariables_UpdateDialog" %>
<%@ Register TagPrefix="recodedVariables" TagName="Attributes" Src="~/Areas/app/WebForms/RecodedVariables/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="recodedVariables" TagName="Values" Src="~/Areas/app/WebForms/RecodedVariables/Controls/Values.ascx" %>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <recodedVariables:Attributes ID="Attributes" runat="server" OnGetData="Attributes_GetData" />
    <recodedVariables:Values ID="Values" runat="server" OnGetData="GetEntity" />
</asp:Content>
