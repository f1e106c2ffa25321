/*
 * Test page for a Telerik upload control. It hooks the file-exists event on every load and reads
 * the first uploaded file when the save button is clicked.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

public partial class Tests_RadUpload : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The handler is attached on every request because event subscriptions are not kept across
        // postbacks.
        Upload.FileExists += new Telerik.Web.UI.Upload.UploadedFileEventHandler(Upload_FileExists);
    }

    void Upload_FileExists(object sender, Telerik.Web.UI.Upload.UploadedFileEventArgs e)
    {
        
    }

    protected void SaveButton_Click(object sender, EventArgs e)
    {
        UploadedFile file = Upload.UploadedFiles[0];

        int i = 0;
        i++;

    }
}
