/*
 * Test page that binds on every request and registers onSubmit() to run on client form submission.
 * It mirrors the upload control in FileName: the file name after an upload, empty after a delete.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Tests_TestFileUpload2 : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        this.Page.ClientScript.RegisterOnSubmitStatement(this.GetType(), "stx.onsubmit", "onSubmit()");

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
