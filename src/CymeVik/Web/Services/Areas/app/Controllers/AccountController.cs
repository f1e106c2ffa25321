/*
 * Handles the account pages of the app area: login and logout, password change and reset, email
 * verification, account unlock, forgotten username or password, and profile name updates. Each
 * action resolves its business services through ServiceLocator and keeps no state of its own; the
 * login state between requests is kept by SecurityUtils through PerformLogin and PerformLogout.
 * Emailed links for unlock, reset and verify carry a token string p, which ExpiringSecurityToken
 * reads for an expected token type before the user id inside it is used. Successful logins go
 * through SecurityUtils.PerformLogin, and the page after login comes from
 * GetLoginRedirectUrlCreator, chosen by user type.
 */
using CymeVik.Business.Config;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Sessions;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.App._mvc.Models.Account;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Mvc.Extensions;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CymeVik.Web.Services.Areas.app.Controllers
{
    public class AccountController : Controller
    {
        public ActionResult ChangePassword(int userId, bool weakSecurity = false)
        {
            // The result is used without a null check, so userId must name an existing user.
            var user = ServiceLocator<IUserServices>.Instance.Get(userId, false);
            var model = new ChangePasswordModel();
            model.UserId = userId;
            model.Username = user.Username;
            // WeakSecurity is true when the POST Login action sends the user here because the
            // password must change; it defaults to false otherwise.
            model.WeakSecurity = weakSecurity;
            return View(model);
        }

        [HttpPost]
        public ActionResult ChangePassword(ChangePasswordModel model)
        {
            if (ModelState.IsValid)
            {
                // ChangePasswordLegacy returns validation messages for the new password; only an
                // empty list goes on to log the user in.
                var validationMessages = ServiceLocator<IUserServices>.Instance.ChangePasswordLegacy(model.UserId, model.NewPassword);

                if (validationMessages.Count > 0)
                {
                    foreach (var message in validationMessages)
                    {
                        ModelState.AddValidationMessage(message);
                    }
                }
                else
                {
                    // A login record for the user must exist before logging in with the new
                    // password; without one the request fails with an exception.
                    var userRecord = ServiceLocator<IAuthenticationServices>.Instance.GetUserLogin(userId: model.UserId, null, true, null);

                    if (userRecord == null)
                    {
                        throw new Exception("User not found");
                    }

                    // Logs in with the model's username and the new password, passing true as the
                    // redirect flag that DoLogin hands to PerformLogin.
                    var loginAttempt = DoLogin(model.Username, model.NewPassword, null, true);

                    if (loginAttempt.Success)
                    {
                        return null; // Redirection occurred
                    }
                }
            }

            // Reached on invalid input, on password validation messages, and when the login with
            // the new password fails, so the form is shown again with its errors.
            return View(model);
        }

        public ActionResult CookieSupportNotEnabled()
        {
            // This is the second step of the cookie check started in Login. If the CookiesEnabled
            // cookie set there came back, the browser keeps cookies and is sent back to Login;
            // otherwise this view is shown.
            var cookieOnNextVisit = Request.Cookies["CookiesEnabled"];

            if (cookieOnNextVisit != null && cookieOnNextVisit.Value == "true")
            {
                return RedirectToAction("Login");
            }

            return View();
        }

        public ActionResult Forgot()
        {
            return View();
        }

        [HttpPost]
        public ActionResult ForgotPassword(ForgotPasswordModel model)
        {
            if (ModelState.IsValid)
            {
                // Only the username from the form is passed, and the same view is returned with no
                // result from the email service.
                ServiceLocator<IEmailServices>.Instance.SendForgotPasswordEmail(null, null, model.Username);
            }

            return View();
        }

        [HttpPost]
        public ActionResult ForgotUsername(ForgotUsernameModel model)
        {
            if (ModelState.IsValid)
            {
                ServiceLocator<IEmailServices>.Instance.SendForgotUsernameEmail(null, null, model.Email);
                // Clearing ModelState makes the returned view render without the posted values.
                ModelState.Clear();
            }

            return View();
        }
        
        public ActionResult UnlockEmailSend(string userName)
        {
            if (ModelState.IsValid)
            {
                // The userName from the request is passed directly to the email service.
                ServiceLocator<IEmailServices>.Instance.SendUnlockAccountEmail(null, null, userName);
            }

            return View();
        }

        public ActionResult Unlock(string p)
        {
            // The user id is read only after Valid passes for a token of the UnlockAccount type;
            // otherwise the request ends with an exception.
            var token = new ExpiringSecurityToken(p, SecurityTokenType.UnlockAccount);

            if (!token.Valid)
            {
                throw new Exception("Unlock called with invalid parameters. Perhaps only part of the link was used.");
            }

            var id = token.UserId;
            ServiceLocator<IUserServices>.Instance.UnlockAccount(id);
            return View();
        }

        public ActionResult Login()
        {
            var cookiesEnabledCookie = Request.Cookies["CookiesEnabled"];
            // On a visit without the CookiesEnabled cookie, the cookie is set and the browser is
            // sent to CookieSupportNotEnabled, which returns it here only if the cookie came back.
            // A browser that drops cookies arrives without it each time and stays on that page.
            if (cookiesEnabledCookie == null)
            {
                cookiesEnabledCookie = new HttpCookie("CookiesEnabled", "true");
                Response.Cookies.Add(cookiesEnabledCookie);
                return RedirectToAction("CookieSupportNotEnabled");
            }

            // Any existing login is cleared before the login form is shown.
            SecurityUtils.PerformLogout(true);

            var model = new LoginModel();
            return View(model);
        }

        [HttpPost]
        public ActionResult Login(LoginModel model)
        {
            if (ModelState.IsValid)
            {
                // The result's Success, Errors, UserType and login results drive every branch
                // below.
                var loginAttempt = CymeVik.Web.Services.Core.Utils.SecurityUtils.LoginFromAspxPageThatWillBeDeleted(Request, model.Username, model.Password, model.ReferenceId, false);

                if (loginAttempt.Success)
                {
                    if (loginAttempt.SubjectLoginResult != null) // Is admin and user impersonation requested
                    {
                        // The impersonated subject's user type, not the admin's, picks the
                        // redirect target.
                        return Redirect(SecurityUtils.GetLoginRedirectUrlCreator(loginAttempt.SubjectLoginResult.UserType).Create());
                    }

                    // Subject users are redirected before the configuration login warnings are
                    // checked, so only other user types can be sent to the LoginWarning page.
                    if (loginAttempt.UserType == UserType.Subject)
                    {
                        return Redirect(SecurityUtils.GetLoginRedirectUrlCreator(loginAttempt.LoginResult.UserType).Create());
                    }
                    
                    if (ApplicationContext.ConfigurationStatus.GetLoginWarnings().Count > 0)
                    {
                        return RedirectToAction("LoginWarning", "System");
                    }
                    
                    return Redirect(SecurityUtils.GetLoginRedirectUrlCreator(loginAttempt.LoginResult.UserType).Create());
                }

                // Handle password change
                if (!loginAttempt.Success && (loginAttempt.Errors?.Any(e => e.ErrorDefinition == ErrorDefinition.Legacy.PasswordNeedsToChange) ?? false))
                {
                    // The user id goes into the route values encrypted under the name userId, and
                    // weakSecurity true marks the change as required by the login.
                    return RedirectToAction("ChangePassword", "Account", new { userId = ApplicationContext.CymeVikSettings.EncryptModelParameter("userId", loginAttempt.UserId), weakSecurity = true });
                }

                // A locked account sets model.Locked for the redisplayed form; any other failure
                // just shows the form again.
                if (loginAttempt.Errors?.Any(e => e.ErrorDefinition == ErrorDefinition.Legacy.AccountLocked) ?? false)
                {
                    model.Locked = true;
                }
            }
            return View(model);
        }

        private LoginAttempt DoLogin(string username, string password, string referenceId, bool redirect)
        {
            // REMOTE_ADDR is the client address as seen by the server, passed to the
            // authentication service along with the credentials.
            var ipAddress = Request.ServerVariables["REMOTE_ADDR"];
            var loginAttempt = ServiceLocator<IAuthenticationServices>.Instance.Login(username, password, ipAddress, Guid.Empty, null, false, true, null, null, null, true);

            if (loginAttempt.Success)
            {
                // When an impersonated subject result is present its user type is used, otherwise
                // the user's own.
                SecurityUtils.PerformLogin((loginAttempt.SubjectLoginResult ?? loginAttempt.LoginResult).UserType, loginAttempt.Session, redirect);
            }

            return loginAttempt;
        }

        public ActionResult LoginCaptcha()
        {
            // Renders the Login view without a model.
            return View("Login");
        }

        public ActionResult Logout()
        {
            SecurityUtils.PerformLogout(true);
            // The Login page redirect is issued through the URL creator, so the action returns
            // null instead of a result.
            PageLinks.Account.Login.UrlCreator().Redirect();
            return null;
        }

        public ActionResult NotVerified(int userId)
        {
            return View(userId);
        }

        public ActionResult ResendVerificationEmail(int userId)
        {
            var user = ServiceLocator<IUserServices>.Instance.Get(userId, false);

            // The verification email is sent only for an existing, active user with an email
            // address; the same view is returned in every case.
            if (user != null && user.IsActive && !string.IsNullOrEmpty(user.EmailAddress))
            {
                ServiceLocator<IEmailServices>.Instance.SendEmailAddressVerificationEmail(null, null, user, null);
            }

            return View();
        }

        public ActionResult ResetPassword(string p)
        {
            // Logs out any current user first, passing false where the other logout calls pass
            // true.
            SecurityUtils.PerformLogout(false);

            var token = new ExpiringSecurityToken(p, SecurityTokenType.ResetPassword);

            if (!token.Valid)
            {
                // A token that fails Valid shows the expired-link page here, where Unlock throws
                // instead.
                return View("ResetPasswordLinkExpired");
            }

            var user = ServiceLocator<IUserServices>.Instance.Get(token.UserId, false);
            var model = new ChangePasswordModel();
            model.UserId = token.UserId;
            model.Username = user.Username;

            // Reuses the ChangePassword view, with WeakSecurity left at its default of false.
            return View("ChangePassword", model);
        }

        public ActionResult Update(int userId)
        {
            var model = new UpdateAccountModel();
            // No null check is made, so userId must name an existing user.
            var user = ServiceLocator<IUserServices>.Instance.Get(userId, false);
            model.UserId = user.UserId;
            model.Username = user.Username;
            model.FirstName = user.FirstName;
            model.MiddleInitial = user.MiddleInitial;
            model.LastName = user.LastName;
            model.Email = user.EmailAddress;
            model.Active = user.IsActive;
            return View(model);
        }

        [HttpPost]
        public ActionResult Update(UpdateAccountModel model)
        {
            if (ModelState.IsValid)
            {
                // The user is loaded through GetSetupUser with the current principal's id and the
                // target id. Only the three name fields are copied back before UpdateLegacy; the
                // model's username, email and active state are not written.
                var user = ServiceLocator<IUserServices>.Instance.GetSetupUser(CymeVikPrincipal.Current.UserId, null, model.UserId);

                user.FirstName = model.FirstName;
                user.MiddleInitial = model.MiddleInitial;
                user.LastName = model.LastName;

                ServiceLocator<IUserServices>.Instance.UpdateLegacy(user);
            }

            return View(model);
        }

        public ActionResult Verify(string p)
        {
            var token = new ExpiringSecurityToken(p, SecurityTokenType.VerifyEmailAddress);

            if (!token.Valid)
            {
                return View("LinkExpired");
            }

            var id = token.UserId;
            var userRecord = ServiceLocator<IAuthenticationServices>.Instance.GetUserLogin(userId: id, null, true, null);

            if (userRecord == null)
            {
                throw new Exception("User not found");
            }

            // SelectedCustomerId is used when set, otherwise PrimaryCustomerId.
            var customerId = userRecord.SelectedCustomerId ?? userRecord.PrimaryCustomerId;
            var ipAddress = Request.ServerVariables["REMOTE_ADDR"];

            // GetLoginAttempt is called without a password, and its login result supplies
            // IsPasswordExpired and UserType.
            var loginResult = ServiceLocator<IAuthenticationServices>.Instance.GetLoginAttempt(userRecord.Username, ipAddress, null).LoginResult;
            var model = new VerifyModel();

            var isPasswordExpired = loginResult.IsPasswordExpired;

            // There are three outcomes. An already verified user only gets the flag set. An
            // unverified user with a current password is verified and logged in at once. An
            // unverified user with an expired password gets no change here, and the view receives
            // IsPasswordExpired so the POST Verify can take a new password.
            if (userRecord.IsVerified)
            {
                model.AlreadyVerified = true;
            }
            else
            {
                if (!isPasswordExpired)
                {
                    ServiceLocator<IUserServices>.Instance.VerifyEmailAddress(id);
                    Session session = ServiceLocator<ISessionServices>.Instance.Create(customerId, id, userRecord.SubjectId, DateTime.Now, ipAddress, null, null, null);
                    SecurityUtils.PerformLogin(loginResult.UserType, session, false);
                }
            }

            model.UserId = id;
            model.IsPasswordExpired = isPasswordExpired;

            return View(model);
        }

        [HttpPost]
        public ActionResult Verify(VerifyModel model)
        {
            if (this.ModelState.IsValid)
            {
                // Change password
                var validationMessages = ServiceLocator<IUserServices>.Instance.ChangePasswordLegacy(model.UserId, model.Password);

                if (validationMessages.Count == 0)
                {
                    var userRecord = ServiceLocator<IUserServices>.Instance.Get(model.UserId, false);

                    if (userRecord == null)
                    {
                        throw new Exception("User not found");
                    }

                    // GetValueOrDefault gives 0 when no customer is selected and the primary is
                    // null.
                    int customerId = userRecord.SelectedCustomerId ?? userRecord.PrimaryCustomerId.GetValueOrDefault();
                    var ipAddress = Request.ServerVariables["REMOTE_ADDR"];


                    // Verify email, perform login
                    ServiceLocator<IUserServices>.Instance.VerifyEmailAddress(model.UserId);
                    Session session = ServiceLocator<ISessionServices>.Instance.Create(customerId, model.UserId, userRecord.SubjectId, DateTime.Now, ipAddress, null, null, null);
                    SecurityUtils.PerformLogin(userRecord.UserType, session, false);
                    // The redirect target follows the user type stored on the user record.
                    return Redirect(SecurityUtils.GetLoginRedirectUrlCreator(userRecord.UserType).Create());
                }
                else
                {
                    foreach (var message in validationMessages)
                    {
                        ModelState.AddValidationMessage(message);
                    }
                }
            }

            return View(model);
        }

    }
}
