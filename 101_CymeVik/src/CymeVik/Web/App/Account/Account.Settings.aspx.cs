/*
 * Edit page for a user account, with panels for attributes, preferences and roles. The user comes
 * from the page's data cache. User_GetData seeds the cache with a new external user when the
 * request is for a new entity; otherwise the select-user loader runs with the parameters built by
 * GetDataCacheParameters. Saving writes the entity through UserManager, and for the signed-in
 * user's own account it also refreshes the session's login name and roles. Customer and the
 * failed-login limit are each loaded on first read and then reused.
 */
using System;
using System.Collections;
using System.Threading;
using System.Web.UI.WebControls;
using CymeVik.Business.Customers;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.App.Account
{
    public partial class Account_Settings : UpdateEntityBasePage<User>
    {
        private const string ActivatedControlPreferenceId = "Account.Settings.ActivatedControl";
        private Customer _customer;
        /// <summary>
        /// -1 marks the limit as not yet loaded; the FailedLoginAttemptsAllowed property replaces
        /// it on first read.
        /// </summary>
        private int _failedLoginAttemptsAllowed = -1;
        protected SaveAndReturnButton SaveAndReturnButton;
        protected CancelButton CancelButton;
        protected ToolbarImageButton SaveAndContinueButton;
        protected ToolbarImageButton ResetPasswordButton;
        protected CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;
        protected ActivationButton AttributesButton;
        protected ActivationButton PreferencesButton;
        protected ActivationButton RolesButton;
        protected ActivatableControlPanel ActivatableControlPanel;
        protected Account_Controls_Attributes Settings;
        protected Account_Controls_Preferences Preferences;
        protected Account_Controls_RoleLists RoleList;

        protected Customer Customer
        {
            get
            {
                // Loaded on first access from the CustomerId page parameter, then reused for the
                // rest of the request.
                if (_customer == null)
                {
                    int customerId = PageParameters.Get<int>("CustomerId");
                    _customer = CustomerManager.GetCustomer(customerId);
                }

                return _customer;
            }
        }

        protected bool IsCurrentUser
        {
            get { return Entity.UserId == SessionManager.AuthorizationContext.UserId; }
        }

        protected int FailedLoginAttemptsAllowed
        {
            get
            {
                if (_failedLoginAttemptsAllowed == -1)
                {
                    // Read from the customer cache keyed by the base page's CustomerId, not by the
                    // request parameter that Customer uses.
                    _failedLoginAttemptsAllowed =
                        CustomerCache.GetValue(CustomerId).FailedLoginAttemptsAllowed;
                }
                return _failedLoginAttemptsAllowed;
            }
        }

        public override bool OnSave()
        {
            UserManager.UpdateData(Entity);
            // Editing one's own account changes what the session holds, so the login name and
            // system roles are refreshed from the saved data.
            if (IsCurrentUser)
            {
                SessionManager.AuthorizationContext.LoginName = Entity.LoginName;
                SessionManager.AuthorizationContext.ResetSystemRolesFromDatabase();
            }
            return true;
        }

        protected int CustomerIdRequestParameter
        {
            get { return PageParameters.Get<int>("CustomerId"); }
        }

        protected override IDictionary GetDataCacheParameters()
        {
            IDictionary dataCacheParameters = ContextManager.Current.GetGlobalParameters();
            dataCacheParameters["projectId"] = null;
            // A new user has no EntityId yet, so the customer is taken from the request to scope
            // the lookup.
            if (!EntityId.HasValue)
            {
                dataCacheParameters["customerId"] = CustomerIdRequestParameter;
            }
            // Unlike the indexer assignments above, Add throws if the global parameters already
            // contain this key.
            dataCacheParameters.Add("userIdBeingManaged", EntityId);
            return dataCacheParameters;
        }

        protected override User GetEntity()
        {
            return User_GetData();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // On the first visit for a new user (id -1), the attributes panel is stored as the
            // activated panel.
            if (!IsPostBack && Entity.UserId == -1)
            {
                SessionManager.UserPreference.SetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, Settings.ID);
            }

            // For another user's account the preferences panel is hidden. A saved choice pointing
            // at that panel is moved to the attributes panel, so the page does not open on a
            // hidden panel.
            if (!IsCurrentUser)
            {
                PreferencesButton.Visible = false;
                string activatedControl = UserPreference.GetValue(ActivatedControlPreferenceId, "");
                if (activatedControl == Preferences.ID)
                {
                    UserPreference.SetValue(ActivatedControlPreferenceId, Settings.ID);
                }
            }
        }

        protected void ResetFailedAttempts_Click(object sender, EventArgs e)
        {
            ResetFailedAttempts();
        }

        protected void ResetPassword_Click(object sender, EventArgs e)
        {
            // Sends the reset email for the edited user, then returns to the previous page without
            // saving.
            EmailTemplates.SendPasswordResetEmail(Entity);
            ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
        }

        // Save and the Returns to the appropriate location.
        protected void SaveAndContinue_Click(object sender, EventArgs e)
        {
            if (base.Save())
            {
                // The page redirects only when the saved language differs from the thread's UI
                // culture, so it reloads under the new language; otherwise it stays on the page.
                if (Thread.CurrentThread.CurrentUICulture.Name != UserPreference.Language)
                {

                    bool? isMyAccount = PageParameters.Get<bool?>("IsMyAccount");
                    // A missing IsMyAccount parameter counts as false, so the general update page
                    // is used.
                    if (isMyAccount == null || !isMyAccount.Value)
                    {
                        PageLinks.Account.Update.UrlCreator(Entity.CustomerId, Entity.UserId).Redirect();
                    }
                    else
                    {
                        PageLinks.Account.MyAccount.UrlCreator(Entity.CustomerId, Entity.UserId).Redirect();
                    }
                }

            }
        }

        protected User User_GetData()
        {
            CymeVik.Common.Core.FunctionInvoker.Function<int, int?, int, User> userFunc = UsersDataLoaders.SelectUser;
            // For a new entity, the cache is seeded with a user created by the current user for
            // the requested customer, so the lookup below returns that user instead of loading
            // one.
            if (IsNewEntity(userFunc))
            {
                User newUser = new User(SessionManager.AuthorizationContext.UserId, CustomerIdRequestParameter,
                                        UserType.External);
                DataCache.AddCachedObject(userFunc, newUser);
            }
            return DataCache.GetCachedObject(userFunc, true);
        }

        private void ResetFailedAttempts()
        {
            // Resets the counter in storage and on the in-memory entity, then rebinds so the page
            // shows zero attempts.
            UserManager.ResetFailedLoginAttempts(Entity.UserId, false);
            Entity.FailedLoginAttempts = 0;
            ReDataBind();
        }
    }
}
