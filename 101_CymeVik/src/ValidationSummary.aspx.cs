/*
 * Test page whose button adds a failed validation to the page's validators, so the page reports an
 * error.
 */
using System;
using CymeVik.Web.UI.Controls.Validators;

public partial class Tests_ValidationSummary : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }

    protected void GetError_Click(object sender, EventArgs e)
    {
        Validators.Add(new FailedValidation("asdf"));
    }
}
