/*
 * Sets up a range validator with two allowed ranges, -1 to 2 and 5 to 10, and runs page validation
 * when the server validate button is clicked.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Controls.Validators;

public partial class Tests_CustomRangeValidator : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The ranges are added on every request, postbacks included.
        RangeValidator.AddRange(-1, 2);
        RangeValidator.AddRange(5, 10);
    }

    protected void ServerValidate_Click(object sender, EventArgs e)
    {
        // Page.Validate runs every validator on the page, including this range validator.
        Page.Validate();
    }
}
