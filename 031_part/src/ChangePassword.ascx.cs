/*
 * Changes a user's password in two steps: Validate hashes the typed current password and compares
 * it with the stored hash, and Save then hashes and stores the new one.
 */
#region Using Directives

using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Encryption;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.Security;

#endregion

public class SubjectHome_Controls_ChangePassword : UpdateEntityUserControl<User>
{
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox Password;
	protected CymeVik.Web.UI.Controls.Input.Generic.PasswordTextBox NewPassword;
	protected CymeVik.Web.UI.Controls.Input.Generic.PasswordTextBox ConfirmPassword;

	protected LoginResult LoginResult
	{
		get
		{
			return SessionManager.AuthorizationContext.LoginResult;
		}
	}

	public override void Save()
	{
		Entity.SetAndHashPassword(NewPassword.Text);
	}

	public override bool Validate()
	{
		string hashedCurrentPasssword = EncryptionUtils.HashPassword(Password.Text);
		// On a mismatch the error is tied to the Password box under the key Password.Invalid and
		// base validation is skipped, so the new-password checks don't run.
		if (Entity.Password != hashedCurrentPasssword)
		{
			ControlFailedValidation.AddValidator(Password, "Password.Invalid");
			return false;
		}
		return base.Validate();
	}
}
