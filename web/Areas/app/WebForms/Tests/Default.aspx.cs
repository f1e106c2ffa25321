/*
 * Test page whose code-behind adds no server-side behaviour; Page_Load is empty.
 */
using System;
using CymeVik.Common;
using CymeVik.Web.UI.Core;

public partial class Tests_Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
