/*
 * Validator test page whose code-behind has only an empty load handler and no server logic.
 */
using System;

using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation.Validators;
using CymeVik.Web.UI.Attributes;

public partial class Tests_DateTimeValidator : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
