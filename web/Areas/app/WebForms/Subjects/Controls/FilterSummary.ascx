<%@ Control Language="C#" Inherits="Subjects_Controls_FilterSummary" %>
<stxButton:ImageLinkButton ID="ClearSearchResultsButton" runat="server" ResourceKey="ClearSearchResults" OnClick="ClearSearchResultsButton_Click" />
