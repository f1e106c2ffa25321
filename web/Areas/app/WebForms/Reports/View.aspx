<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Reports_View" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><%# Server.HtmlEncode(Entity.Name) %></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
    <p><%# Server.HtmlEncode(Entity.Description) %></p>
    <asp:PlaceHolder runat="server" Visible='<%# ShowAnyParameters %>'>
    <table>
        <tr runat="server" visible='<%# ShowFollowUpStructrure %>'>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, FollowUpIntervalStructure.Text %>" /></td>
            <td><asp:DropDownList ID="FollowUpIntervalStructureDrop" runat="server" /></td>
        </tr>
        <tr runat="server" visible='<%# ShowFromDate %>'>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, FromDate.Text %>" /></td>
            <td><stxInput:DatePicker ID="FromDate" runat="server" /></td>
        </tr>
        <tr runat="server" visible='<%# ShowToDate %>'>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ToDate.Text %>" /></td>
            <td><stxInput:DatePicker ID="ToDate" runat="server" /></td>
        </tr>
        <tr runat="server" visible='<%# ShowReferenceId %>'>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ReferenceId.Text %>" /></td>
            <td><stxInput:TextBox ID="ReferenceIdText" runat="server" /></td>
        </tr>
        <tr runat="server" visible='<%# ShowIncludeOnlyEnrolledSubjects %>'>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IncludeOnlyEnrolledSubjects.Text %>" /></td>
            <td><asp:CheckBox ID="IncludeOnlyEnrolledSubjectsCheckBox" runat="server" /></td>
        </tr>
        <tr runat="server" visible='<%# ShowIncludeNullSecondaryEncounter %>'>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IncludeNullSecondaryEncounter.Text %>" /></td>
            <td><asp:CheckBox ID="IncludeNullSecondaryEncounterCheckBox" runat="server" /></td>
        </tr>
    </table>
    </asp:PlaceHolder>
    <stxButton:Button ID="SubmitButton" runat="server" ResourceKey="Submit" OnClick="Submit_Click" />
</asp:Content>
