<%@ Control Language="C#" Inherits="DescriptiveStatistics_Controls_DataFilter" %>
<%@ Register TagPrefix="stxStd" Namespace="CymeVik.Web.UI.Controls.Standard" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:DropDownList ID="FilterType" runat="server" /></td>
        <td><asp:DropDownList ID="OperatorType" runat="server" /></td>
        <td><stxInput:TextBox ID="ValueText" runat="server" /></td>
        <td><stxButton:Button ID="SubmitButton" runat="server" ResourceKey="Submit" OnClick="SubmitButton_Click" /></td>
    </tr>
    <tr>
        <td><stxStd:Label ID="Label1" runat="server" ResourceKey="Filter" /></td>
        <td id="Td1" runat="server" colspan="3"><asp:Label ID="ActualFilterLabel" runat="server" /></td>
    </tr>
</table>
<stxStd:Label ID="Label2" runat="server" ResourceKey="Values" />
<asp:ListView ID="DataListView" runat="server" DataSource='<%# DataTable %>'>
    <LayoutTemplate>
        <table>
            <tr>
                <th><asp:Literal runat="server" Text="<%$ Resources:Labels, ReferenceId.Text %>" /></th>
                <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Interval.Text %>" /></th>
                <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Value.Text %>" /></th>
            </tr>
            <asp:PlaceHolder ID="itemPlaceholder" runat="server" />
        </table>
    </LayoutTemplate>
    <ItemTemplate><tr><td><%# Eval("ReferenceId") %></td><td><%# Eval("IntervalName") %></td><td><%# Eval("Value") %></td></tr></ItemTemplate>
</asp:ListView>
