/*
 * Edits a User entity from form fields: Save copies the fields onto the entity, and Validate
 * checks the email and the username before the base rules run. The customer values are kept in
 * view state, so they survive postbacks. IsSubjectAccount decides whether the notification setting
 * is saved, and UpdateNameInformation decides whether the name fields are.
 */
using System.Data.SqlTypes;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

public partial class Account_Controls_Attributes : UpdateEntityUserControl<User>
{
    private bool _requireEmail = true;
    private bool _updateNameInformation = true;
    protected TextBox UserName;
    protected TextBox FirstName;
    protected TextBox MiddleInitial;
    protected TextBox LastName;
    protected TextBox Email;
    protected PasswordTextBox Password;
    protected UserPasswordValidator UserPasswordValidator1;
    protected PasswordTextBox ConfirmPassword;
    protected CheckBox Active;
    protected CheckBox ExpirePassword;
    protected CheckBox ReceiveEncounterDueNotifications;

    public bool RequireEmail
    {
        get { return _requireEmail; }
        set { _requireEmail = value; }
    }

    public string CustomerName
    {
        get
        {
            return ((string) ViewState["CustomerName"]);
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
            // Unboxing throws if the value was never set, because view state returns null for a
            // missing key.
            return (int)ViewState["CustomerIdBeingManaged"];
        }
        set
        {
            ViewState["CustomerIdBeingManaged"] = value;
        }
    }

    public bool UpdateNameInformation
    {
        get { return _updateNameInformation; }
        set { _updateNameInformation = value; }
    }

    protected bool IsSubjectAccount
    {
        get { return Entity.SubjectId.HasValue; }
    }

    protected bool IsMyAccount
    {
        get
        {
            // A missing IsMyAccount parameter counts as false.
            bool? isMyAccount = PageParameters.Get<bool?>("IsMyAccount");
            return isMyAccount != null && isMyAccount.Value;
        }
    }

    public override void Save()
    {
        User user = Entity;
        user.Username = UserName.Text;
        if (UpdateNameInformation)
        {
            user.FirstName = FirstName.Text;
            user.MiddleInitial = MiddleInitial.Text;
            user.LastName = LastName.Text;
        }
        user.EmailAddress = Email.Text;
        user.SetAndHashPassword(Password.Text);
        user.IsActive = Active.Checked;
        if (ExpirePassword.Checked)
        {
            // The SQL Server minimum date is the earliest value the database date type can hold,
            // so the password's age becomes as large as it can be.
            user.LastPasswordChangeDate = SqlDateTime.MinValue.Value;
        }

        if (IsSubjectAccount)
        {
            // CurrentProjectId.Value throws when no project is selected; the notification choice
            // is stored for the current project only.
            user.SetSendNotifications(ContextManager.Current.CurrentProjectId.Value, ReceiveEncounterDueNotifications.Checked);
        }

    }
    public override bool Validate()
    {
        FailedValidation failedPrimaryKeyMaterialSetValidation;
        // Checking notifications with an empty email fails before the username check; the failure
        // is reported through a validator added to the page.
        if (string.IsNullOrEmpty(Email.Text) && ReceiveEncounterDueNotifications.Checked)
        {
            failedPrimaryKeyMaterialSetValidation = new FailedValidation("EmailAddressNotSet", UserName.Text);
            Page.Validators.Add(failedPrimaryKeyMaterialSetValidation);
            return false;
        }
        string name = UserName.Text;
        // The existence lookup runs only when the name differs, ignoring case, from the entity's
        // current username, so an unchanged name does not collide with the user's own record.
        if (!StringUtils.IsEqualIgnoreCase(name, Entity.Username))
        {
            bool exist = UserManager.DoesUsernameExist(name);
            if (exist)
            {
                Page.Validators.Add(new FailedValidation("UserNameExist", UserName.Text)); return false;
            }
        }
        // Reached only after both custom checks pass; the base rules then decide the result.
        return base.Validate();
    }
}
