/*
 * Copies the account form's fields onto a User entity, checks them before saving, and can resend
 * an email-address verification message. Save writes the username, optionally the name fields, the
 * email, the password and the active and verified flags. A new account gets a random GUID as its
 * password, and that password is always expired. Validate first requires an email when
 * notifications are requested, then rejects a changed username that already exists, and only then
 * defers to the base check. ResendVerificationEmail_Click uses the subject's portal when a site
 * and portal can be resolved, and otherwise sends the plain verification email.
 */
using System;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Dao;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public class Account_Controls_Attributes : UpdateEntityUserControl<User>
{
    /// <summary>
    /// Defaults to true and is exposed through RequireEmail.
    /// </summary>
    private bool _requireEmail = true;
    /// <summary>
    /// Defaults to true; when cleared, Save leaves the first name, middle initial and last name on
    /// the entity untouched.
    /// </summary>
    private bool _updateNameInformation = true;

    protected TextBox Username;
    protected TextBox FirstName;
    protected TextBox MiddleInitial;
    protected TextBox LastName;
    protected TextBox Email;
    protected PasswordTextBox Password;
    protected UserPasswordValidator UserPasswordValidator;
    protected PasswordTextBox ConfirmPassword;
    protected CheckBox Active;
    protected CheckBox ReceiveEncounterDueNotifications;
    protected CheckBox ExpirePassword;
    protected CheckBox IsVerified;
    protected TextBox AbVersion;

    public bool RequireEmail
    {
        get
        {
            return _requireEmail;
        }
        set
        {
            _requireEmail = value;
        }
    }

    /// <summary>
    /// Stored in ViewState so the value survives postbacks.
    /// </summary>
    public string CustomerName
    {
        get
        {
            return (string)ViewState["CustomerName"];
        }
        set
        {
            ViewState["CustomerName"] = value;
        }
    }

    public int CustomerIdBeingManaged
    {
        get
        {
            // Unboxing a null ViewState entry to int throws, so this must be set before it is
            // first read.
            return (int)ViewState["CustomerIdBeingManaged"];
        }
        set
        {
            ViewState["CustomerIdBeingManaged"] = value;
        }
    }

    public bool UpdateNameInformation
    {
        get
        {
            return _updateNameInformation;
        }
        set
        {
            _updateNameInformation = value;
        }
    }

    protected bool IsSubjectAccount
    {
        get
        {
            // An account linked to a subject is what makes Save store the notification choice.
            return Entity.SubjectId.HasValue;
        }
    }

    protected bool IsMyAccount
    {
        get
        {
            bool? isMyAccount = PageParameters.Get<bool?>("IsMyAccount");
            // A missing parameter and an explicit false both give false.
            return isMyAccount.HasValue && isMyAccount.Value;
        }
    }

    public override void Save()
    {
        User entity = Entity;

        entity.Username = Username.Text;
        if (UpdateNameInformation)
        {
            entity.FirstName = FirstName.Text;
            entity.MiddleInitial = MiddleInitial.Text;
            entity.LastName = LastName.Text;
        }
        entity.EmailAddress = Email.Text;
        // A new entity ignores the Password box and gets a random GUID string; an existing one has
        // the box's text hashed as its password.
        entity.SetAndHashPassword(entity.IsNew ? Guid.NewGuid().ToString() : Password.Text);
        entity.IsActive = Active.Checked;
        entity.IsVerified = IsVerified.Checked;
        // Combined with the random password above, a new account's password always starts out
        // expired.
        if (ExpirePassword.Checked || entity.IsNew)
        {
            entity.ExpirePassword();
        }

        if (IsSubjectAccount)
        {
            // CurrentProjectId.Value throws InvalidOperationException when no project is current.
            entity.SetSendNotifications(ContextManager.Current.CurrentProjectId.Value, ReceiveEncounterDueNotifications.Checked);
        }
        entity.AbVersion = AbVersion.Text;
    }

    public override bool Validate()
    {
        // This check runs before the username check, and each failure returns at once, so at most
        // one message is added per call.
        if (string.IsNullOrEmpty(Email.Text) && ReceiveEncounterDueNotifications.Checked)
        {
            FailedValidation failedEmailValidation = new FailedValidation("EmailAddressRequiredForSubject");
            Page.Validators.Add(failedEmailValidation);
            return false;
        }
        string newUserName = Username.Text;

        // The comparison ignores case, so renaming "user1" to "USER1" skips the duplicate lookup.
        if (!StringUtils.IsEqualIgnoreCase(newUserName, Entity.Username))
        {
            //check for duplicate username
            bool exists = UserManager.DoesUsernameExist(newUserName);
            if (exists)
            {
                Page.Validators.Add(new FailedValidation("UserNameExist", Username.Text));
                return false;
            }
        }

        return base.Validate();
    }

    protected void ResendVerificationEmail_Click(object sender, System.EventArgs e)
    {
        User user = Entity;
        // Inactive users and users without a username get no email.
        if (user.IsActive && !string.IsNullOrEmpty(user.Username))
        {
            /*if subject send verification email with portal base url */
            if (Entity.SubjectId.HasValue && ProjectId.HasValue)
            {
                // The site comes from the project-subject link and the portal from the site, or a
                // default portal. A missing link at either step falls through to the generic send
                // below.
                int? subjectsSiteId = GetSubjectsSiteId(ProjectId.Value, Entity.SubjectId.Value);
                if (subjectsSiteId.HasValue)
                {
                    var portalServices = ServiceLocator<CymeVik.Business.Services.IPortalServices>.Instance;
                    int? subjectPortalIdOrDefault = portalServices.GetPortalIdForSiteOrDefault(ProjectId.Value, subjectsSiteId.Value);
                    if (subjectPortalIdOrDefault.HasValue)
                    {
                        var portal = portalServices.Get(subjectPortalIdOrDefault.Value);
                        Subject subject = user.SubjectId == null ? null : ServiceLocator<CymeVik.Business.Services.ISubjectServices>.Instance.GetSubject(user.UserId, user.SubjectId.Value);
                        ServiceLocator<CymeVik.Business.Services.IEmailServices>.Instance.SendEmailAddressVerificationEmail(portal, user, subject);
                        // Returning here keeps the generic email below from also being sent.
                        return;
                    }
                }
            }
            ServiceLocator<CymeVik.Business.Services.IEmailServices>.Instance.SendEmailAddressVerificationEmail(user: user);

        }
    }

    private static int? GetSubjectsSiteId(int projectId, int subjectId)
    {
        return ProjectSubjectDAO.GetSiteIdFromProjectSubject(projectId, subjectId);
    }
}
