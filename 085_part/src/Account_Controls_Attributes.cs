using System;
using System.Data.SqlTypes;
using System.Web.UI.WebControls;
using CymeVik.Business.UserNS;
using CymeVik.Model.UserNS;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.PageParameters;
using CymeVik.Web.UI.Core.UserControls;

/// <summary>
/// Codefile for /_Page_Controls_UserAccount/Controls/Attributes.ascx.   
/// This page UserControl is for editing user's login name, password, and first and last name.
/// </summary>
public class Account_Controls_Attributes : UpdateEntityUserControl<User>
{
    #region Controls
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox UserName;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox FirstName;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox MiddleInitial;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox LastName;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox Email;
    protected CymeVik.Web.UI.Controls.Input.Generic.PasswordTextBox Password;
    protected CymeVik.Web.UI.Controls.Validators.UserPasswordValidator UserPasswordValidator1;
    protected CymeVik.Web.UI.Controls.Input.Generic.PasswordTextBox ConfirmPassword;
    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox Active;
    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox ExpirePassword;
    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox ReceiveEncounterDueNotifications;
    #endregion
    #region Class Members
    private bool _requireEmail = true;
    private bool _updateNameInformation = true;
    #endregion
    #region Properties

    /// <summary>
    /// Gets or sets whether to require an email address
    /// </summary>
    public bool RequireEmail
    {
        get { return _requireEmail; }
        set { _requireEmail = value; }
    }

    public string CustomerName
    {
        // These values live in view state so they survive postbacks without being set again on
        // each request.
        get { return (string)ViewState["CustomerName"]; }
        set { ViewState["CustomerName"] = value; }
    }
    
    public int CustomerIdBeingManaged
    {
        // Like the password rule values, this throws when read before it has been set.
        get { return (int)ViewState["CustomerIdBeingManaged"]; }
        set { ViewState["CustomerIdBeingManaged"] = value; }
    }

    /// <summary>
    /// Did we update the user's name information
    /// </summary>
    public bool UpdateNameInformation
    {
        get { return _updateNameInformation; }
        set { _updateNameInformation = value; }
    }

    /// <summary>
    /// Returns true if owner of this account is a subject; false if it's a project user
    /// </summary>
    protected bool IsSubjectAccount
    {
        get { return !Entity.SubjectId.IsNull; }
    }

    /// <summary>
    /// Returns true if user is in My Account page; false otherwise
    /// </summary>
    protected bool IsMyAccount
    {
        get 
        {
            bool? isMyAccount = PageParameters.Get<bool?>("IsMyAccount");
            // A missing parameter counts as false.
            return isMyAccount.HasValue && isMyAccount.Value;
        }
    }
    #endregion
    #region Update and override methods

    public override void Save()
    {
        User user = Entity;
        user.LoginName = UserName.Text;
        if (UpdateNameInformation)
        {
            user.FirstName = FirstName.Text;
            user.MiddleInitial = MiddleInitial.Text;
            user.LastName = LastName.Text;
        }
        user.Email = Email.Text;
        // The password is passed on even when the box is empty; what that means is left to
        // SetAndHashPassword.
        user.SetAndHashPassword(Password.Text);
        user.IsActive = Active.Checked;
        if (ExpirePassword.Checked)
        {
            // Setting the last change date to the SQL minimum date makes the password look
            // expired, so a change is forced.
            user.LastPasswordChangeDate = SqlDateTime.MinValue;
        }
        // Notification settings exist only for subject accounts and use the current project, which
        // must have a value here.
        if (IsSubjectAccount)
        {
            user.SetSendNotifications(ContextManager.Current.CurrentProjectId.Value, ReceiveEncounterDueNotifications.Checked);
        }
    }

    /// <summary>
    /// Validate fields for sanity checks
    /// This is used in the method Page.IsValid as well as polled by the "save" control (i.e. cancel, save, continue) 
    /// </summary>
    public override bool Validate()
    {
        // This check comes first because reminder notifications cannot be sent to an account that
        // has no email address.
        if (string.IsNullOrEmpty(Email.Text) && ReceiveEncounterDueNotifications.Checked)
        {
            FailedValidation validation = new FailedValidation("EmailAddressNotSet", UserName.Text);
            this.Page.Validators.Add(validation);
            return false;
        }

        // The trimmed name is used for the comparison and lookup, but Save stores the untrimmed
        // text.
        string loginName = UserName.Text.Trim();
        
        // The lookup runs only when the name changed, so an account saved with its own name is not
        // flagged as a duplicate of itself.
        if (loginName != Entity.LoginName)
        {
            bool nameExists = UserManager.DoesLoginNameExist(loginName);
            if (nameExists)
            {
                this.Page.Validators.Add(new FailedValidation("UserNameExist", UserName.Text));
                return false;
            }
        }
        return base.Validate();
    }
    #endregion
}
