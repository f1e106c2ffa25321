/*
 * A subject due-report user control with an empty load handler.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Core.UserControls;

public partial class Subjects_Controls_DueReport : BaseUserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
