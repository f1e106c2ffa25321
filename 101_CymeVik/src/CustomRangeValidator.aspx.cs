/*
 * Test page that adds two allowed ranges, -1 to 2 and 5 to 10, to a range validator on every load.
 * It runs page validation when its button is clicked.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation.Validators;
using CymeVik.Web.UI.Attributes;
using CymeVik.Web.UI.Controls.Validators;

public partial class Tests_CustomRangeValidator : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The ranges are added on every request, postbacks included, so both are in place before
        // validation runs.
        RangeValidator.AddRange(-1, 2);
        RangeValidator.AddRange(5, 10);
    }
    protected void ServerValidate_Click(object sender, EventArgs e)
    {
        Page.Validate();
    }
}
