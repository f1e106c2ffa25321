/*
 * Builds notification mail from a project email template by replacing %Name% placeholders with
 * request and template values, including two auto-login links. It sends messages through the SMTP
 * server from the application configuration, and returns without sending when none is configured.
 * Each of the four message fields (body, from, to and subject) goes through the same substitution.
 */
using System;
using System.Web.Mail;
using CymeVik.Business.Batch;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Configuration;
using CymeVik.Common.Core.Email;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Email
{
    public static class EmailManager
    {
        public static MailMessage CreateMailMessage(string baseApplicationUrl,
                                                    ProjectEmailTemplate template,
                                                    NotificationRequest request)
        {
            var message = new MailMessage();

            message.Body = ReplaceTemplateFields(baseApplicationUrl, template.EmailBody, template, request);
            message.From = ReplaceTemplateFields(baseApplicationUrl, template.EmailFrom, template, request);
            message.To = ReplaceTemplateFields(baseApplicationUrl, template.EmailTo, template, request);
            message.Subject = ReplaceTemplateFields(baseApplicationUrl, template.EmailSubject, template, request);

            return message;
        }

        public static string ReplaceTemplateFields(string baseApplicationUrl,
                                                   string valueTemplate,
                                                   ProjectEmailTemplate template,
                                                   NotificationRequest request)
        {
            // String.Replace with a null new value removes the placeholder, so a missing request
            // field produces empty text.
            string retVal = valueTemplate.Replace("%FirstName%", request.FirstName);
            retVal = retVal.Replace("%LastName%", request.LastName);
            retVal = retVal.Replace("%ReferenceId%", request.ReferenceId);
            retVal = retVal.Replace("%IntervalName%", request.IntervalName);
            retVal = retVal.Replace("%EmailAddress%", request.Email);
            retVal = retVal.Replace("%Username%", request.UserLoginName);

            var subjectName = template.ProjectNameForSubjects;
            // An empty subject name falls back to the project's plain name.
            if (StringUtils.IsEmpty(subjectName))
                subjectName = template.ProjectName;
            retVal = retVal.Replace("%ProjectNameForSubjects%", subjectName);

            // Short date and expiry strings are formatted in the current culture.
            retVal = retVal.Replace("%ExpectedDueDate%", request.ExpectedDueDate.ToShortDateString());
            retVal = retVal.Replace("%Url%", baseApplicationUrl);

            var collection = new CymeVik.Common.Core.ParameterCollection();
            // The first link only logs the user into the project.
            collection.Add("ST_Command", (int)AutoLoginCommand.Login);
            collection.Add("ST_UserId", request.UserId);
            collection.Add("ST_ProjectId", template.ProjectId);
            retVal = retVal.Replace("%AutoLoginUrl%", GetAutoLoginUrl(baseApplicationUrl, collection));

            collection = new CymeVik.Common.Core.ParameterCollection();
            collection.Add("ST_Command", (int)AutoLoginCommand.PerformCommand);
            collection.Add("ST_UserId", request.UserId);
            collection.Add("ST_ProjectId", template.ProjectId);
            // The password-change link carries an expiry five days after the text is built.
            collection.Add("ST_Expires", DateTime.Now.AddDays(5).ToString());
            // The flag key is the enum member's name, with the value true.
            collection.Add(AutoLoginCommand.ShowChangePasswordForm.ToString(), true);
            retVal = retVal.Replace("%AutoLoginUrlChangePassword%", GetAutoLoginUrl(baseApplicationUrl, collection));

            return retVal;
        }

        /// <summary>
        /// Adds a slash when the base lacks one, so a base ending in "app" and one ending in "app/"
        /// both give "app/Insecure/AutoLogin.aspx?" followed by the encoded parameters.
        /// </summary>
        private static string GetAutoLoginUrl(string baseApplicationUrl, ParameterCollection collection)
        {
            string retVal = baseApplicationUrl;
            if (! retVal.EndsWith("/"))
                retVal += "/";
            retVal += "Insecure/AutoLogin.aspx?";
            retVal += collection.ToParameter();
            return retVal;
        }

        /// <summary>
        /// Send a message
        /// </summary>
        public static void SendMessage(EmailMessage message)
        {
            // Silently skips sending when no SMTP server is configured; otherwise it sets the
            // server on the message itself before sending.
            var config = CymeVikWebConfigPropertiesFactory.GetApplicationInstance();
            if (StringUtils.IsEmpty(config.SmtpServer))
                return;
            
            message.SmtpServer = config.SmtpServer;
            message.Send();
        }

        public static void SendMessage(MailMessage message)
        {
            var config = CymeVikWebConfigPropertiesFactory.GetApplicationInstance();
            if (StringUtils.IsEmpty(config.SmtpServer))
                return;
            
            SendMessage(config.SmtpServer, message);
        }

        public static void SendMessage(string smtpServer, MailMessage message)
        {
            // SmtpMail.SmtpServer is a static property, so setting it changes the server for every
            // later SmtpMail.Send in the process.
            SmtpMail.SmtpServer = smtpServer;
            SmtpMail.Send(message);
        }
    }
}
