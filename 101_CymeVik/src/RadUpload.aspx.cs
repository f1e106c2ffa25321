/*
 * Upload test page that attaches an empty handler to the upload control's file-exists event, while
 * the save handler reads the first uploaded file.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using Telerik.Web.UI.Upload;

public partial class Tests_RadUpload : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Event wiring does not persist across requests, so it is attached again on each load.
        Upload.FileExists += new UploadedFileEventHandler(Upload_FileExists);
    }

    void Upload_FileExists(object sender, UploadedFileEventArgs e)
    {
    }

    protected void SaveButton_Click(object sender, EventArgs e)
    {
        UploadedFile file = Upload.UploadedFiles[0];
    }
}
