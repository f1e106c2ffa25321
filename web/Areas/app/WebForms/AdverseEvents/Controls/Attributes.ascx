<%@ Control Language="C#" Inherits="AdverseEvents_Controls_Attributes" %>
<%@ Register TagPrefix="stxData" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></td>
        <td><stxInput:TextArea ID="DescriptionText" runat="server" Text='<%# Entity.AdverseEventName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Details.Text %>" /></td>
        <td><stxInput:TextArea ID="DetailsText" runat="server" Text='<%# Entity.AdverseEventDescription %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, BeginDate.Text %>" /></td>
        <td><stxInput:DatePicker ID="BeginDate" runat="server" SelectedDate="<%# Entity.BeginDate %>" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EndDate.Text %>" /></td>
        <td><stxInput:DatePicker ID="EndDate" runat="server" SelectedDate="<%# Entity.EndDate %>" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Seriousness.Text %>" /></td>
        <td><stxData:ResourceDrop ID="SeriousnessDrop" runat="server" ResourceKey="AdverseEventSeriousness" InitialSelectedValue="<%# Convert.ToString(Entity.SeriousnessId) %>" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Causality.Text %>" /></td>
        <td><stxData:ResourceDrop ID="CausalityDrop" runat="server" ResourceKey="AdverseEventCausality" InitialSelectedValue="<%# Convert.ToString(Entity.CausalityId) %>" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Resolved.Text %>" /></td>
        <td><stxInput:RadioButtonList ID="ResolvedRadio" runat="server" ListResourceKey="YesNo" InitialSelectedValue="<%# Entity.IsResolved.ToString() %>" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ImmediateReportingRequired.Text %>" /></td>
        <td><stxInput:RadioButtonList ID="ImmediateReportingRequiredRadio" runat="server" ListResourceKey="YesNo" InitialSelectedValue="<%# Entity.IsRequired.ToString() %>" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EventExpected.Text %>" /></td>
        <td><stxInput:RadioButtonList ID="EventExpectedRadio" runat="server" ListResourceKey="YesNo" InitialSelectedValue="<%# Entity.IsEventExpected.ToString() %>" /></td>
    </tr>
</table>
