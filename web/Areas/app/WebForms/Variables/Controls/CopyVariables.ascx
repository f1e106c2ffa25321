<%@ Control Language="C#" Inherits="CymeVik.Web.App.Variables.Controls.CopyVariables" %>
<%@ Register TagPrefix="variables" TagName="Finder" Src="~/Areas/app/WebForms/Variables/Controls/Finder.ascx" %>
<variables:Finder ID="VariableFinder" runat="server" Projects='<%# Projects %>' OnGetData="VariableFinder_GetData" OnItemAdded="VariableFinder_ItemAdded" OnProjectChanged="VariableFinder_ProjectChanged" />
