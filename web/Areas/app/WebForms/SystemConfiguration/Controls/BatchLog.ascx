<%@ Control Language="C#" Inherits="CymeVik.Web.App.SystemConfiguration.Controls.BatchLog" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:BatchLogListView ID="ListView" runat="server">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, BatchLogType.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Start.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, End.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, RecordsProcessed.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Failures.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate><tr><td><%# Eval("BatchLogTypeId") %></td><td><%# Eval("StartTime") %></td><td><%# Eval("EndTime") %></td><td><%# Eval("RecordsProcessed") %></td><td><%# Eval("Failures") %></td></tr></ItemTemplate>
</lv:BatchLogListView>
