/*
 * Code-behind for the account settings page, which edits one User through UpdateEntityBasePage.
 * GetEntity reads the user from the data cache, first creating and caching a new Normal user when
 * there is no existing one, and OnSave writes it back. The cached data is found through
 * GetDataCacheParameters. Page_Load and the buttons change what is offered depending on whether
 * the account is the signed-in user's own. After a successful save, Save and Continue redirects
 * back to the page when the UI culture differs from the language preference.
 */
using CymeVik.Business.Customers;
using CymeVik.Business.Randomizers;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;
using System;
using System.Collections;
using System.Threading;
using System.Web.UI;
using CymeVik.Web.UI.Core.UserControls;

namespace CymeVik.Web.App.Account
{
    using CymeVik.Business.Portals;
    using CymeVik.Web.UI.Controls;
    using CymeVik.Web.UI.Controls.Buttons;
    using CymeVik.Web.UI.Controls.Toolbar;


    public class Account_Settings : UpdateEntityBasePage<User>
    {

        #region Private Constants

        /// <summary>
        /// Preference key holding the id of the panel last shown. Page_Load moves it off the
        /// Preferences panel when another user's account is being edited.
        /// </summary>
        private const String ActivatedControlPreferenceId = "Account.Settings.ActivatedControl";

        #endregion Private Constants

        #region Private fields

        private Customer _customer;

        #endregion Private fields

        #region Controls

        protected SaveAndReturnButton SaveAndReturnButton;
        protected CancelButton CancelButton;
        protected ToolbarImageButton SaveAndContinueButton;
        protected ToolbarImageButton ResetPasswordButton;
        protected ToolbarImageButton UnlockAccountButton;
        protected NavigationPanel NavigationPanel;
        protected ActivationButton AttributesButton;
        protected ActivationButton PreferencesButton;
        protected ActivationButton RolesButton;
        protected ActivatableControlPanel ActivatableControlPanel;
        protected Account_Controls_Attributes Settings;
        protected Account_Controls_Preferences Preferences;
        protected Account_Controls_RoleLists RoleList;

        #endregion Controls

        #region Properties

        /// <summary>
        /// Loaded on first access from the CustomerId page parameter and kept for the rest of this
        /// page instance.
        /// </summary>
        protected Customer Customer
        {
            get
            {
                if (_customer == null)
                {
                    var id = this.PageParameters.Get<Int32>("CustomerId");
                    _customer = CustomerManager.GetCustomer(id);
                }

                return _customer;
            }

        }

        protected Boolean IsCurrentUser
        {
            get { return Entity.UserId == CymeVikPrincipal.Current.UserId; }
        }

        #endregion Properties

        #region AUd Events handlers

        public override bool OnSave()
        {
            User user = this.Entity;
            // Read before UpdateData, so the email below depends on whether the user was new
            // before saving.
            var isNew = user.IsNew;

            UserManager.UpdateData(user);

            if (isNew && user.IsActive)
            {
                // Only newly created active users get this email; a new inactive user, or an
                // existing user being activated, does not.
                ServiceLocator<IEmailServices>.Instance.SendEmailAddressVerificationEmail(null, null, user, null);
            }

            // When the account being edited is the signed-in user's own, the session's username,
            // roles and AbVersion are refreshed to match the saved record: the cached login result is dropped and read again.
            if (IsCurrentUser)
            {
                CymeVikWebApiCache.Instance.ClearLoginResultCache(user.UserId);
            }

            return true;
        }

        protected Int32 CustomerIdRequestParameter
        {
            get { return this.PageParameters.Get<Int32>("CustomerId"); }
        }

        protected override IDictionary GetDataCacheParameters()
        {
            var result = ContextManager.Current.GetGlobalParameters();
            // The user is looked up without a project: any project id in the global parameters is
            // overwritten with null.
            result["projectId"] = null;

            if (!EntityId.HasValue)
            {
                // A new user has no id yet, so the requested customer id is what identifies it; an
                // existing user is found through userIdBeingManaged.
                result["customerId"] = CustomerIdRequestParameter;
            }

            result.Add("userIdBeingManaged", EntityId); // can be null for new entity
            return result;
        }

        protected override User GetEntity()
        {
            return User_GetData();
        }


        protected void Page_Load(Object sender, EventArgs e)
        {
            // On the first request for a new user (UserId -1), the Settings panel is made the one
            // shown.
            if (!IsPostBack && Entity.UserId == -1)
            {
                SessionManager.UserPreference.SetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, Settings.ID);
            }

            // The Preferences panel is offered only on the signed-in user's own account. If it was
            // the panel stored under ActivatedControlPreferenceId, the stored value is switched to
            // Settings.
            if (IsCurrentUser == false)
            {
                PreferencesButton.Visible = false;

                String activatedControl = UserPreference.GetValue(ActivatedControlPreferenceId, "");

                if (activatedControl == Preferences.ID)
                {
                    UserPreference.SetValue(ActivatedControlPreferenceId, Settings.ID);
                }
            }
            else
                // do not allow self reset of account
            {
                ResetPasswordButton.Visible = false;
                UnlockAccountButton.Visible = false;
            }
        }


        protected void ResetFailedAttempts_Click(Object sender, EventArgs e)
        {
            User user = this.Entity;
            ServiceLocator<IUserServices>.Instance.UnlockAccount(user.UserId);
            // The service unlocks the stored account. Zeroing the count on the in-memory entity as
            // well keeps the rebound page from showing the old number.
            user.FailedLoginAttempts = 0;

            this.ReDataBind();
        }


        protected void ResetPassword_Click(Object sender, EventArgs e)
        {
            ServiceLocator<IEmailServices>.Instance.SendForgotPasswordEmail(null, null, this.Entity.Username);

            ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
        }

        protected void SaveAndContinue_Click(Object sender, EventArgs e)
        {
            var saved = this.Save();
            if (saved)
            {
                // Nothing happens after a failed save. After a successful one, a redirect happens
                // only when the UI culture name no longer matches the language preference;
                // otherwise the page stays as it is.
                if (Thread.CurrentThread.CurrentUICulture.Name != UserPreference.Language)
                {
                    var isMyAccount = PageParameters.Get<Boolean?>("IsMyAccount");
                    // A missing IsMyAccount parameter counts as false and leads to the Update
                    // page; only true leads to MyAccount.
                    if (isMyAccount == null || !isMyAccount.Value)
                    {
                        PageLinks.Account.Update.UrlCreator(Entity.PrimaryCustomer, Entity.UserId).Redirect();
                    }
                    else
                    {
                        PageLinks.Account.MyAccount.UrlCreator(Entity.PrimaryCustomer, Entity.UserId).Redirect();
                    }
                }
            }
        }

        #endregion Aud Events handlers

        #region Public Methods


        protected User User_GetData()
        {
            var function = UsersDataLoaders.SelectUser;

            // For a new entity, a Normal user is built for the requested customer and cached, so
            // the read below returns it.
            if (IsNewEntity(function))
            {
                var newUser = new User(CymeVikPrincipal.Current.UserId, CustomerIdRequestParameter, UserType.Normal);
                DataCache.AddCachedObject(function, newUser);
            }

            return DataCache.GetCachedObject(function, true);
        }

        #endregion Public Methods

    }
}
