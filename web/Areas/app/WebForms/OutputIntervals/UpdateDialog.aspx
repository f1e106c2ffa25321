<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/PopupPage.Master" Inherits="OutputIntervals_UpdateDialog" %>
<%@ Register TagPrefix="outputIntervals" TagName="Attributes" Src="~/Areas/app/WebForms/OutputIntervals/Controls/Attributes.ascx" %>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <outputIntervals:Attributes ID="IntervalAttributes" runat="server" OnGetData="GetEntity" />
</asp:Content>
