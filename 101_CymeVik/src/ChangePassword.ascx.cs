/*
 * Lets a signed-in user change their password: Validate hashes the typed current password with
 * EncryptionUtils.HashPassword and compares it with the stored hash, and Save then hashes and
 * stores the new password on the entity.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CymeVik.Common.Core.Encryption;
using CymeVik.Business.Security;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.UserNS;
using CymeVik.Web.UI.Controls.Input.Generic;

public partial class SubjectHome_Controls_ChangePassword : UpdateEntityUserControl<User>
{
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox Password;
    protected PasswordTextBox NewPassword;
    protected PasswordTextBox ConfirmPassword;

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
        string encryptedPassword = EncryptionUtils.HashPassword(Password.Text);
        // On a mismatch the Password box is flagged with the Password.Invalid message and false
        // returns at once, so base validation runs only after the current password matches.
        if (Entity.Password != encryptedPassword)
        {
            ControlFailedValidation.AddValidator(Password, "Password.Invalid");
            return false;
        }
        return base.Validate();
    }
}
