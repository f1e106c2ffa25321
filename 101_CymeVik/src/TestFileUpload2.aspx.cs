/*
 * Test page for a file upload control that shows the uploaded file name and clears it on delete.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Randomizers;
using CymeVik.Business.Resumable;
using CymeVik.Data.Value;

public partial class Tests_TestFileUpload2 : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // A second registration with the same type and key is ignored, so onSubmit() is hooked
        // once per page.
        Page.ClientScript.RegisterOnSubmitStatement(GetType(), "stx.onsubmit", "onSubmit()");
        DataBind();
    }

    protected void FileUpload_FileUploaded(object sender, EventArgs e)
    {
        FileName.Text = FileUpload.DocumentInfo.FileName;
    }

    protected void FileUpload_Delete(object sender, EventArgs e)
    {
        FileName.Text = "";
    }
}
