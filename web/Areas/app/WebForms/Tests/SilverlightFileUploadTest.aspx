<%@ Page Language="C#" Inherits="Tests_SilverlightFileUploadTest" %>
<%@ Register TagPrefix="input" Namespace="CymeVik.Web.UI.Controls.Input" Assembly="CymeVik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form id="form1" runat="server">
        <input:SilverlightFileUpload ID="FileUpload1" runat="server" OnDocumentChanged="FileUpload1_DocumentChanged" />
        <input:SilverlightFileUpload ID="FileUpload2" runat="server" />
        <input:SilverlightFileUpload ID="FileUpload3" runat="server" />
        <asp:Label ID="Result" runat="server" />
    </form>
</body>
</html>
