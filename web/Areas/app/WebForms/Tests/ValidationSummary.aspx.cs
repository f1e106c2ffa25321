/*
 * Test page whose GetError_Click adds a FailedValidation built from "asdf" to the page's
 * Validators collection.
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
