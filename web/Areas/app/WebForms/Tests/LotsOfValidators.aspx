<%@ Page Language="C#" Inherits="Tests_LotsOfValidators" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form runat="server">
        <asp:Repeater runat="server" DataSource="<%# DataSource %>">
            <ItemTemplate><%# Container.DataItem %></ItemTemplate>
        </asp:Repeater>
    </form>
</body>
</html>
