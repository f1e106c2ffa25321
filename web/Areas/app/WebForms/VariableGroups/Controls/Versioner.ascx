<%@ Control Language="C#" Inherits="VariableGroups_Controls_Versioner" %>
<asp:Literal runat="server" Text="<%$ Resources:Labels, Revision.Text %>" />
<asp:DropDownList ID="RevisionDrop" runat="server" DataTextField="Revision" DataValueField="VariableGroupIdentity" OnSelectedIndexChanged="RevisionDrop_SelectedIndexChanged" />
<stxButton:IconButton ID="PublishButton" runat="server" ResourceKey="PublishVersion" Visible='<%# Entity.CanPublish %>' OnClick="Publish_Click" />
<stxButton:IconButton ID="UnPublishButton" runat="server" ResourceKey="UnPublishVersion" Visible='<%# Entity.CanUnPublish %>' OnClick="UnPublish_Click" />
<stxButton:IconButton ID="NewVersionButton" runat="server" ResourceKey="NewVersion" Visible='<%# Entity.CanCreateNewVersion %>' OnClick="NewVersion_Click" />
<stxButton:IconButton ID="DeleteVersionButton" runat="server" ResourceKey="DeleteVersion" Visible='<%# Entity.CanDelete %>' OnClick="DeleteVersionButton_Click" />
<stxButton:IconButton ID="RevertVersionButton" runat="server" ResourceKey="RevertVersion" Visible='<%# Entity.CanRevert %>' OnClick="RevertVersionButton_Click" />
