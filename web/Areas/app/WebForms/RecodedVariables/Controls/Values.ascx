<%@ Control Language="C#" Inherits="RecodedVariables_Controls_Values" %>
<%@ Register TagPrefix="stxVal" Namespace="CymeVik.Web.UI.Controls.Validators" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="recodedVariables" TagName="ValueList" Src="~/Areas/app/WebForms/RecodedVariables/Controls/ValueList.ascx" %>
<%@ Register TagPrefix="recodedVariables" TagName="AvailableValueList" Src="~/Areas/app/WebForms/RecodedVariables/Controls/AvailableValueList.ascx" %>
<recodedVariables:ValueList ID="ValueList" runat="server" OnGetData="GetEntity" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Value.Text %>" /></td>
        <td><stxInput:TextBox ID="NewValue" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayName.Text %>" /></td>
        <td><stxInput:TextBox ID="NewDisplayName" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, BeginValue.Text %>" /></td>
        <td><stxInput:TextBox ID="BeginValue" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EndValue.Text %>" /></td>
        <td>
            <stxInput:TextBox ID="EndValue" runat="server" />
            <stxVal:ResourceCompareValidator ID="EndValueGreaterThanBeginValue" runat="server" ControlToValidate="EndValue" ControlToCompare="BeginValue" Operator="GreaterThanEqual" Type="Double" />
        </td>
    </tr>
</table>
<stxButton:Button ID="RecodeButton" runat="server" Text="<%$ Resources:Labels, Recode.Text %>" OnClick="RecodeButton_Click" />
<stxButton:LinkButton ID="ShowDistributionsButton" runat="server" Text="<%$ Resources:Labels, Distribution.Text %>" OnClick="ShowDistributionsButton_Click" />
<recodedVariables:AvailableValueList ID="AvailableValueList" runat="server" OnGetData="AvailableValueList_GetData" />
