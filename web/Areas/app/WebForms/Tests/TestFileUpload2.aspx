<%@ Page Language="C#" Inherits="Tests_TestFileUpload2" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form id="form1" runat="server">
        <stxInput:FileUpload ID="FileUpload" runat="server" OnFileUploaded="FileUpload_FileUploaded" OnDelete="FileUpload_Delete" />
        <asp:Label ID="FileName" runat="server" />
    </form>
</body>
</html>
