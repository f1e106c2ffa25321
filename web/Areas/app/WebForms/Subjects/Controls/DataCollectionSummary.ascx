<%@ Control Language="C#" Inherits="Subjects_Controls_DataCollectionSummary" %>
<%@ Import Namespace="System.Collections" %>
<%@ Register TagPrefix="stxStd" Namespace="CymeVik.Web.UI.Controls.Standard" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="variableGroups" TagName="SignChangeReason" Src="~/Areas/app/WebForms/VariableGroups/Controls/SignChangeReason.ascx" %>
<variableGroups:SignChangeReason ID="ChangeReason" runat="server" />
<stxStd:Image ID="Image1" runat="server" ResourceType="Entity" ResourceKey="SignedVariableGroup" /> <asp:Literal runat="server" Text="<%$ Resources:Labels, Signed.Text %>" />
<asp:PlaceHolder ID="PlaceHolder1" runat="server" />
<stxStd:Image ID="Image2" runat="server" ResourceType="Entity" ResourceKey="UnsignedVariableGroup" /> <asp:Literal runat="server" Text="<%$ Resources:Labels, NotSigned.Text %>" />
<table>
    <asp:ListView ID="HeaderListView" runat="server" DataSource="<%# Entity.GetIntervalEncounters(false) %>">
        <LayoutTemplate><tr><th></th><th></th><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></tr></LayoutTemplate>
        <ItemTemplate><th><%# Server.HtmlEncode((string)Eval("IntervalName")) %></th></ItemTemplate>
    </asp:ListView>
    <asp:ListView ID="RowsListView" runat="server" DataSource="<%# Entity.AllVariableGroupIds %>">
        <LayoutTemplate><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td><%# Server.HtmlEncode(Eval("Value").ToString()) %></td>
                <td class='<%# GetVariableGroupClass((int)Eval("Key")) %>'>
                    <stxInput:CheckBox runat="server" ItemData='<%# Eval("Key").ToString() %>' Checked='<%# Entity.IsProjectSubjectVariableGroupSigned((int)Eval("Key")) %>' Visible="<%# CanModifyIsSignedFlag(Container, true) %>" />
                </td>
                <asp:ListView runat="server" DataSource="<%# Entity.GetIntervalEncounters(false) %>">
                    <LayoutTemplate><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></LayoutTemplate>
                    <ItemTemplate>
                        <td class='<%# GetVariableGroupClass(Container) %>'>
                            <stxInput:CheckBox runat="server" ItemData='<%# ((DictionaryEntry)((ListViewDataItem)Container.NamingContainer.NamingContainer).DataItem).Key + "," + Eval("EncounterId") %>' Checked='<%# Entity.IsEncounterVariableGroupSigned((int)Eval("EncounterId"), (int)((DictionaryEntry)((ListViewDataItem)Container.NamingContainer.NamingContainer).DataItem).Key) %>' Visible="<%# CanModifyIsSignedFlag(Container, false) %>" />
                        </td>
                    </ItemTemplate>
                </asp:ListView>
            </tr>
        </ItemTemplate>
    </asp:ListView>
</table>
