/*
 * Test page for a file upload control. On first load, the control gets a document named
 * Testing.txt, backed by a temporary file stream that holds the UTF-8 bytes of "Hello". Every load
 * clears the result label, and the document-changed handler then sets it. The page also routes
 * form submission through a client function and exposes a lazily created Guid handle.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using CymeVik.Data.Value;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Config;
using CymeVik.Web.UI.Controls.Input;
using System.Text;

public partial class Tests_SilverlightFileUploadTest : System.Web.UI.Page
{
    /// <summary>
    /// Null until Handle is first read, so each page instance makes at most one Guid.
    /// </summary>
    private Guid? _handle;

    protected string Handle
    {
        get
        {
            if (_handle == null)
                _handle = Guid.NewGuid();

            return _handle.Value.ToString();
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // The client function's return value decides whether the form submits.
        ClientScript.RegisterOnSubmitStatement(this.GetType(), "blah", "return stx.onSubmit();");

        if (!IsPostBack)
        {
            FileUpload1.DocumentInfo = new BinaryDocumentInfo();
            FileUpload1.DocumentInfo.FileName = "Testing.txt";
            FileUpload1.DocumentInfo.Stream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
            byte[] bytes = Encoding.UTF8.GetBytes("Hello");
            FileUpload1.DocumentInfo.Stream.Write(bytes, 0, bytes.Length);
        }

        // The label is cleared on each load, so it shows "Document Changed" only when that event
        // fires during this request.
        Result.Text = "";
    }
    protected void FileUpload1_DocumentChanged(object sender, EventArgs e)
    {
        Result.Text = "Document Changed";
    }
}
