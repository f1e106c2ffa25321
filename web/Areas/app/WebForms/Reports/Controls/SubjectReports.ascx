<%@ Control Language="C#" Inherits="Reports_Controls_SubjectReports" %>
<%@ Import Namespace="CymeVik.Data.Xsd" %>
<asp:ListView ID="ProjectReportsListView" runat="server" DataSource='<%# GetProjectReports() %>'>
    <LayoutTemplate><table><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></table></LayoutTemplate>
    <ItemTemplate><tr><td><%# Eval("DisplayName") %></td><td><%# Eval("Description") %></td></tr></ItemTemplate>
</asp:ListView>
<asp:ListView ID="EncounterReportsListView" runat="server" DataSource='<%# Encounters %>'>
    <LayoutTemplate><table><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></table></LayoutTemplate>
    <ItemTemplate>
        <tr><th><%# Eval("IntervalName") %></th><td><%# Eval("EncounterDate", "{0:d}") %></td></tr>
        <asp:Repeater runat="server" DataSource='<%# GetEncounterReports(((EncounterDataSet.EncounterRow)Container.DataItem).IntervalId) %>'>
            <ItemTemplate><tr><td><%# Eval("DisplayName") %></td><td><%# Eval("Description") %></td></tr></ItemTemplate>
        </asp:Repeater>
    </ItemTemplate>
</asp:ListView>
