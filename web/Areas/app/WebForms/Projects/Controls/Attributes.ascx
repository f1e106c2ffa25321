<%@ Control Language="C#" Inherits="Projects_Controls_Attributes" %>
<%@ Register TagPrefix="stxDrop" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="stxVal" Namespace="CymeVik.Web.UI.Controls.Validators" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="projects" TagName="SiteList" Src="~/Areas/app/WebForms/Projects/Controls/SiteList.ascx" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ProjectName.Text %>" /></td>
        <td><stxInput:TextBox ID="ProjectName" runat="server" Text='<%# Entity.ProjectName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, LicenseKey.Text %>" /></td>
        <td>
            <stxInput:TextArea ID="LicenseKey" runat="server" Text='<%# Entity.LicenseKey %>' />
            <stxVal:LicenseKeyValidator ID="LicenseKeyValidator" runat="server" ControlToValidate="LicenseKey" IsCustomerKey="false" CustomerId='<%# CustomerId %>' OriginalLicenseKey='<%# Entity.LicenseKey %>' />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, MaxEnrollment.Text %>" /></td>
        <td><stxInput:TextBox ID="MaxEnrollment" runat="server" Text='<%# Entity.MaxEnrollment %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, StartDate.Text %>" /></td>
        <td><stxInput:TextBox ID="StartDate" runat="server" Text='<%# Entity.StartDate %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EndDate.Text %>" /></td>
        <td><stxInput:TextBox ID="EndDate" runat="server" Text='<%# Entity.EndDate %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Status.Text %>" /></td>
        <td><stxDrop:ResourceDrop ID="ProjectStatus" runat="server" ResourceKey="ProjectStatus" OrderByValue="true" InitialSelectedValue='<%# Entity.Status == CymeVik.Common.Core.Enums.ProjectStatus.NotSet ? null : ((int)Entity.Status).ToString() %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AbVersion.Text %>" /></td>
        <td><stxInput:TextBox ID="AbVersion" runat="server" Text='<%# Entity.AbVersion %>' /></td>
    </tr>
</table>
<projects:SiteList ID="SiteList" runat="server" ReadOnly='<%# ReadOnly %>' OnGetData="SiteList_GetData" OnSiteAdded="SiteList_SiteAdded" OnSiteRemoved="SiteList_SiteRemoved" OnSiteUpdated="SiteList_SiteUpdated" />
