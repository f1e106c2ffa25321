<%@ Page Language="C#" Inherits="Tests_TestUpdateSubItemPage" %>
<%@ Register TagPrefix="tests" TagName="TestUpdateSubItemControl" Src="~/Areas/app/WebForms/Tests/TestUpdateSubItemControl.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form runat="server">
        <asp:ScriptManager ID="ScriptManager" runat="server" />
        <asp:ListView ID="ListView" runat="server" DataKeyNames="Id">
            <LayoutTemplate><table><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></table></LayoutTemplate>
            <ItemTemplate><tr><td><asp:LinkButton runat="server" Text='<%# Eval("Name") %>' /></td></tr></ItemTemplate>
        </asp:ListView>
        <asp:UpdatePanel runat="server">
            <ContentTemplate>
                <tests:TestUpdateSubItemControl ID="MyControl" runat="server" />
                <asp:Button ID="SaveUserButton" runat="server" Text="<%$ Resources:Labels, Save.Text %>" OnClick="SaveUserButton_Click" />
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
