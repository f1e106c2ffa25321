/*
 * Page that adds the range 5 to 10 to its range validator on every load.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Tests_RangeValidatorTest : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        RangeValidator.AddRange(5, 10);
    }
}
