<%@ Control Language="C#" Inherits="Projects_Controls_ProjectSiteRoleTree" %>
<telerik:RadTreeView ID="TreeView" runat="server" CheckBoxes="true" />
