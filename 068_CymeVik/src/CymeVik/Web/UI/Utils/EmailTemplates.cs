/*
 * Sends the password-reset email. It builds a time-limited auto-login link to the change-password
 * page, then fills the localized template in two passes so the same text yields both a plain and
 * an HTML body, and hands both to Emailer. Template, subject and link text come from resources;
 * lifetime, sender and server address come from settings.
 */
using System;
using System.Threading;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Email;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;

namespace CymeVik.Web.UI.Utils
{
    public static class EmailTemplates
    {
        #region Public Methods

        /// <summary>
        /// Be sure to pass in a User object with a proper email.
        /// </summary>
        /// <param name="user"></param>
        public static void SendPasswordResetEmail(User user)
        {
            // The user needs an email and a UserId, since the link reads UserId.Value. The message
            // itself is built and sent by SendPasswordResetEmailInternal.
            var loginUrlCreator = PageLinks.Account.Login.UrlCreator();
            string fullLoginUrl = loginUrlCreator.CreateExternal();

            bool validServer = !String.IsNullOrEmpty(ApplicationContext.CymeVikSettings.ExternalServerAddress) && HttpUtils.IsValidUrl(fullLoginUrl);
            SendPasswordResetEmailInternal(user);
        }

        #endregion

        #region Private Methods

        private static void SendPasswordResetEmailInternal(User user)
        {
            // Captured so the thread's culture and UI culture are put back after sending.
            var originalCulture = Thread.CurrentThread.CurrentCulture;
            var originalUICulture = Thread.CurrentThread.CurrentUICulture;

            string resetPasswordLink = CreateResetPasswordUrl(user);

            string linkText = ApplicationContext.ResourceProvider.GetText(ResourceType.LABEL, "ResetPassword");
            string linkHtml = string.Format("<a href='{0}'>{1}</a>", resetPasswordLink, linkText);

            int hours = ApplicationContext.CymeVikSettings.ResetPasswordValidHours;

            // In the first pass, argument 0 is the login name, 1 is the literal '{0}' and 2 is the
            // hours. With 'Hi {0}, use {1} within {2} hours', user 'user1' and 24 hours, this
            // gives 'Hi user1, use {0} within 24 hours'. The second pass then fills in the plain
            // URL or the anchor.
            string template = ApplicationContext.ResourceProvider.GetText(ResourceType.EMAIL_TEMPLATE, "ResetPasswordEmailTemplate");
            // leaving the URL as {0} until we've made it plain text
            string emailText = string.Format(template, user.LoginName, "{0}", hours);

            string subject = ApplicationContext.ResourceProvider.GetText(ResourceType.EMAIL_TEMPLATE, "ResetPasswordEmailTemplate.Subject");

            string plainEmailText = string.Format(emailText, resetPasswordLink);
            // Line breaks become <br> only in the HTML body, after the link is in.
            string htmlEmailText = string.Format(emailText, linkHtml).Replace("\r\n", "<br>");
            htmlEmailText = string.Format("<html><body>{0}</body></html>", htmlEmailText);

            string toAddress = string.Format("{0} {1} ({2})", user.FirstName, user.LastName, user.Email);

            Emailer.SendMessage(toAddress, ApplicationContext.CymeVikSettings.ResetPasswordFromEmailAddress, subject, plainEmailText, htmlEmailText);

            Thread.CurrentThread.CurrentCulture = originalCulture;
            Thread.CurrentThread.CurrentUICulture = originalUICulture;
        }

        private static string CreateResetPasswordUrl(User user)
        {
            // The expiry is local time now plus ResetPasswordValidHours, for example 24 hours
            // after sending. The link is the page's relative URL prefixed with the external server
            // address.
            var expiration = DateTime.Now;
            int hoursValid = ApplicationContext.CymeVikSettings.ResetPasswordValidHours;
            expiration = expiration.AddHours(hoursValid);

            var urlCreator = PageLinks.Account.ChangePassword.AutoLoginUrlCreator(user.UserId.Value, expiration);
            return ApplicationContext.CymeVikSettings.ExternalServerAddress + urlCreator.Create();
        }

        #endregion
    }
}
