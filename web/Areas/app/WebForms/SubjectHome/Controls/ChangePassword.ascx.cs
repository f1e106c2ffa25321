/*
 * Changes a user's password in two steps. Validate first checks the typed current password against
 * the stored hash and stops with a "Password.Invalid" error on the Password field if it does not
 * match. Only when it matches are the base checks run. Save then hashes the new password onto the
 * entity in memory, and the hosting page is left to persist it. LoginResult reads the current
 * principal's login state from the web API cache.
 */
using CymeVik.Business.Security;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

public class SubjectHome_Controls_ChangePassword : UpdateEntityUserControl<CymeVik.Business.UserNS.User>
{
    protected TextBox Password;
    protected PasswordTextBox NewPassword;
    protected PasswordTextBox ConfirmPassword;

    protected LoginResult LoginResult
    {
        get
        {
            var principal = CymeVik.Web.UI.Security.CymeVikPrincipal.Current;
            return CymeVik.Web.UI.Core.CymeVikWebApiCache.Instance.GetLoginResult(principal.Session.SessionId, principal.Session.PortalId, principal.UserId);
        }
    }

    public override void Save()
    {
        // Only the in-memory entity changes here; the plain text is hashed through
        // SetAndHashPassword rather than stored.
        Entity.SetAndHashPassword(NewPassword.Text);
    }

    public override bool Validate()
    {
        // A wrong current password returns false before base.Validate runs, so the remaining
        // validator messages are not produced on that attempt.
        if (!PasswordHash.DoesPasswordMatch(Password.Text, Entity.Password))
        {
            ControlFailedValidation.AddValidator(Password, "Password.Invalid");
            return false;
        }

        return base.Validate();
    }
}
