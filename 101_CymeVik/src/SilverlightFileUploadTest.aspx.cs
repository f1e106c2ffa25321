/*
 * Test page for a file upload control. On the first request the control gets a temporary stream
 * holding the five UTF-8 bytes of "Hello", and DocumentChanged reports into Result.
 */
using System;
using System.Text;
using CymeVik.Common.Core.Utils;

public partial class Tests_SilverlightFileUploadTest : System.Web.UI.Page
{
    private Guid? _handle;
    protected string Handle
    {
        get
        {
            // Created on first read, so every use within one page instance gets the same value.
            if (!_handle.HasValue)
                _handle = Guid.NewGuid();
            return _handle.Value.ToString();
        }
    }


    protected void Page_Load(object sender, EventArgs e)
    {
        ClientScript.RegisterOnSubmitStatement(GetType(), "blah", "return stx.onSubmit();");
        if (!IsPostBack)
        {
            FileUpload1.DocumentInfo = new CymeVik.Data.Value.BinaryDocumentInfo();
            FileUpload1.DocumentInfo.FileName = "Testing.txt";
            FileUpload1.DocumentInfo.Stream = FileUtils.GetTemporaryFileStream();
            var data = Encoding.UTF8.GetBytes("Hello");
            FileUpload1.DocumentInfo.Stream.Write(data, 0, data.Length);
        }
        // Cleared on every load; DocumentChanged fires after Page_Load, so its text survives.
        Result.Text = "";
    }

    protected void FileUpload1_DocumentChanged(object sender, EventArgs e)
    {
        Result.Text = "Document Changed";
    }
}
