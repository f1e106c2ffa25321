/*
 * Exposes the change reason and the password typed into two text boxes. ShowChangeReason is only a
 * settable flag, and this code never reads it.
 */
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core.UserControls;

public class VariableGroups_Controls_SignChangeReason : BaseUserControl
{
    protected TextBox ChangeReasonText;
    protected TextBox PasswordText;

    public bool ShowChangeReason {get; set;}

    public string ChangeReason
    {
        get
        {
            return ChangeReasonText.Text;
        }
    }

    public string Password
    {
        get
        {
            return PasswordText.Text;
        }
    }
}
