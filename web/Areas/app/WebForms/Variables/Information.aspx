<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/PopupPage.Master" Inherits="Variables_Information" %>
<%@ Register TagPrefix="variables" TagName="InformationAttributes" Src="~/Areas/app/WebForms/Variables/Controls/InformationAttributes.ascx" %>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <variables:InformationAttributes ID="Attributes" runat="server" OnGetData="Attributes_GetData" OnGetProjectValue="Attributes_GetProjectValue" />
</asp:Content>
