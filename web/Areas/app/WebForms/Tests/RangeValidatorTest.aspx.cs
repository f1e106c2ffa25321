/*
 * Test page that calls AddRange(5, 10) on RangeValidator during every Page_Load, postbacks
 * included.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CymeVik.Web.UI.Core;

public partial class Tests_RangeValidatorTest : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        RangeValidator.AddRange( 5, 10 );
    }
}
