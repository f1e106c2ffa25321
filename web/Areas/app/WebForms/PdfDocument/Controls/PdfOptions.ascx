<%@ Control Language="C#" Inherits="CymeVik.Web.App.PdfDocument.Controls.Options" %>
<%@ Register TagPrefix="stxDrop" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<stxDrop:ResourceDrop ID="PageSize" runat="server" ResourceKey="ReportPageSize" InitialSelectedValue='<%# (int)Entity.PageSize %>' />
<stxDrop:ResourceDrop ID="PageOrientation" runat="server" ResourceKey="ReportPageOrientation" InitialSelectedValue='<%# (int)Entity.PageOrientation %>' />
<stxInput:TextBox ID="MarginTop" runat="server" Metadata='<%# MarginMetadata %>' Text='<%# Entity.MarginTop %>' />
<stxInput:TextBox ID="MarginBottom" runat="server" Metadata='<%# MarginMetadata %>' Text='<%# Entity.MarginBottom %>' />
<stxInput:TextBox ID="MarginLeft" runat="server" Metadata='<%# MarginMetadata %>' Text='<%# Entity.MarginLeft %>' />
<stxInput:TextBox ID="MarginRight" runat="server" Metadata='<%# MarginMetadata %>' Text='<%# Entity.MarginRight %>' />
