/*
 * Exposes the change reason and password typed into two text boxes as read-only strings for the
 * hosting page.
 */
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core.UserControls;

public partial class VariableGroups_Controls_SignChangeReason : BaseUserControl
{
    protected TextBox ChangeReasonText;
    protected TextBox PasswordText;


    public string ChangeReason { get { return ChangeReasonText.Text; } }

    public string Password { get { return PasswordText.Text; } }

}
