<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/SubjectDataEntry.Master" Inherits="SubjectHome_ViewReport" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Labels, ViewReportPageName.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stxButton:Button runat="server" ResourceKey="Submit" OnClick="Submit_Click" />
</asp:Content>
