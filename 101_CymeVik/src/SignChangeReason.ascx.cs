/*
 * Exposes the typed change reason and password, plus a flag for showing the reason field.
 */
using CymeVik.Web.UI.Core.UserControls;

public partial class VariableGroups_Controls_SignChangeReason : BaseUserControl
{
	public bool ShowChangeReason { get; set; }

	public string ChangeReason
	{
		get { return ChangeReasonText.Text; }
	}

	public string Password
	{
		get { return PasswordText.Text; }
	}
}
