<%@ Control Language="C#" Inherits="OutputIntervals_Controls_List" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<%@ Import Namespace="CymeVik.Web.UI.Navigation.Pages" %>
<div class="toolbar">
    <stxButton:NewButton ID="NewButton" runat="server" OnClientClick='<%# GetOpenDialogCode(PageLinks.OutputIntervals.UpdateDialog.UrlCreator(-1).Create()) %>' />
    <stxToolbar:RefreshButton ID="RefreshButton" runat="server" OnClick="RefreshButton_Click" />
</div>
<lv:OutputIntervalListView ID="ListView" runat="server" DataKeyNames="OutputIntervalId">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, IntervalNameListHeader.Text %>" /></th>
        <th></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><asp:LinkButton runat="server" Text='<%# Eval("IntervalName") %>' OnClientClick='<%# GetOpenDialogCode(PageLinks.OutputIntervals.UpdateDialog.UrlCreator((int)Eval("OutputIntervalId")).Create()) %>' /></td>
            <td><stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" /></td>
        </tr>
    </ItemTemplate>
</lv:OutputIntervalListView>
