<%@ Control Language="C#" Inherits="Variables_Controls_Finder" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="stxDrop" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<%@ Import Namespace="CymeVik.Web.UI.Navigation.Pages" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Project.Text %>" /></td>
        <td><asp:DropDownList ID="ProjectDrop" runat="server" DataSource='<%# Projects %>' DataTextField="ProjectName" DataValueField="ProjectId" Visible='<%# Projects != null %>' OnSelectedIndexChanged="ProjectDrop_SelectedIndexChanged" /></td>
    </tr>
    <tr>
        <td></td>
        <td><stxDrop:ResourceDrop ID="SearchType" runat="server" ResourceKey="VariableFinderSearchType" OnSelectedIndexChanged="SearchType_SelectedIndexChanged" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, VariableGroup.Text %>" /></td>
        <td><asp:DropDownList ID="EntityGroups" runat="server" OnSelectedIndexChanged="EntityGroups_SelectedIndexChanged" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Search.Text %>" /></td>
        <td>
            <stxInput:TextBox ID="Filter" runat="server" />
            <asp:Button ID="SearchButton" runat="server" Text="<%$ Resources:Labels, Search.Text %>" OnClick="Search_Click" />
            <asp:CheckBox ID="IncludeAnySearchTerms" runat="server" Text="<%$ Resources:Labels, IncludeAnySearchTerms.Text %>" />
        </td>
    </tr>
</table>
<div id="ListViewToolbar" runat="server">
    <stxButton:PageButton ID="AddAllSearchResultsButton" runat="server" ResourceKey="AddAllSearchResults" Visible='<%# ShowAddRemoveAllButtons %>' OnClick="AddAllSearchResultsButton_Click" />
    <stxButton:PageButton ID="RemoveAllSearchResultsButton" runat="server" ResourceKey="RemoveAllSearchResults" Visible='<%# ShowAddRemoveAllButtons %>' OnClick="RemoveAllSearchResultsButton_Click" />
</div>
<lv:ISearcherVariableListView ID="ListView" runat="server" DataKeyNames="EntityId,IntervalId">
    <HeaderTemplate>
        <th></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Code.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th>
        <th><asp:Literal runat="server" Visible='<%# ShowCategory %>' Text="<%$ Resources:Labels, Category.Text %>" /></th>
        <th><asp:Literal runat="server" Visible='<%# ShowInterval %>' Text="<%$ Resources:Labels, Interval.Text %>" /></th>
        <th></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td>
                <stxButton:IconButton runat="server" ResourceKey="Add" Visible='<%# !IsSelectedEntity(Container.Item) && IsSelectableEntity(Container.Item) %>' OnClick="SelectButton_Click" />
                <stxButton:IconButton runat="server" ResourceKey="Remove" Visible='<%# IsSelectedEntity(Container.Item) && IsUnSelectableEntity(Container.Item) %>' OnClick="UnSelectButton_Click" />
            </td>
            <td><%# Highlighter.HighlightMatches(Container.Item.Code, SearchTerms) %></td>
            <td><%# Highlighter.HighlightMatches(Container.Item.Name, SearchTerms) %></td>
            <td><asp:Literal runat="server" Visible='<%# ShowCategory %>' Text='<%# Container.Item.Category %>' /></td>
            <td><asp:Literal runat="server" Visible='<%# ShowInterval %>' Text='<%# Container.Item.IntervalName %>' /></td>
            <td>
                <stxButton:VariableInformationButton ID="VariableInformationButton" runat="server" UrlCreator='<%# PageLinks.Variables.Information.UrlCreator(Container.Item.EntityId, ProjectId) %>' />
                <stxButton:IconButton runat="server" ResourceKey="RecodeVariable" Visible='<%# CanRecodeVariable %>' OnClick="RecodeVariable_Click" />
            </td>
        </tr>
    </ItemTemplate>
</lv:ISearcherVariableListView>
