<%@ Control Language="C#" Inherits="CymeVik.Web.App.Subjects.Controls.EnrollSubject" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, SelectSite.Text %>" /></td>
        <td><asp:DropDownList ID="SiteDrop" runat="server" DataSource="<%# Sites %>" DataTextField="SiteName" DataValueField="SiteId" /></td>
    </tr>
</table>
