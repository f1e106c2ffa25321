/*
 * User control with an empty load handler and no server-side behaviour.
 */
using System;

using CymeVik.Common.Core;

public partial class Tests_Controls_DialogTestControl : System.Web.UI.UserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
}
