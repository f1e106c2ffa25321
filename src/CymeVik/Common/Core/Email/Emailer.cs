using System;
using System.Net.Mail;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Email
{
    /// <summary>
    /// Builds System.Net.Mail messages and sends them through the SMTP settings currently
    /// registered in ApplicationContext.
    /// </summary>
    public class Emailer
    {
        /// <summary>
        /// Sends an email message with the specified parameters.
        /// </summary>
        /// <param name="emailMessage">The email message.</param>
        public static void SendMessage(EmailMessage emailMessage)
        {
            SendMessage(CreateMailMessage(emailMessage));
        }

        /// <summary>
        /// Sends an email message with the specified parameters.
        /// </summary>
        /// <param name="toAddresses">The comma-delimited list of recipients.</param>
        /// <param name="fromAddress">The person sending the email.</param>
        /// <param name="subject">The subject of the email.</param>
        /// <param name="htmlBody">The message of the email.</param>
        public static void SendMessage(string toAddresses, string fromAddress, string subject, string textBody, string htmlBody)
        {
            SendMessage(toAddresses, "", fromAddress, subject, textBody, htmlBody);
        }

        /// <summary>
        /// Sends an email message with the specified parameters.
        /// </summary>
        /// <param name="toAddresses">The comma-delimited list of recipients.</param>
        /// <param name="ccAddresses">The comma-delimited list of CC recipients.</param>
        /// <param name="fromAddress">The person sending the email.</param>
        /// <param name="subject">The subject of the email.</param>
        /// <param name="htmlBody">The message of the email.</param>
        public static void SendMessage(string toAddresses, string ccAddresses, string fromAddress, string subject, string textBody, string htmlBody)
        {
            MailMessage mailMessage = CreateMailMessage(toAddresses, ccAddresses, fromAddress, subject);

            AddBody(mailMessage, htmlBody, textBody);

            SendMessage(mailMessage);
        }

        /// <summary>
        /// Sends an email message.
        /// </summary>
        /// <param name="message">The mail message to send.</param>
        /// <remarks>
        /// Use this SendMessage() method if you need to access ad-hoc MailMessage properties that don't have an equivalent
        /// emailParameters.variable.
        /// </remarks>
        public static void SendMessage(MailMessage message)
        {
            // Fails early with an SmtpException when no server is set, instead of letting
            // SmtpClient attempt a send.
            if (StringUtils.IsEmpty(ApplicationContext.CymeVikDbSettings.SmtpConfig.Server))
            {
                throw new SmtpException(SmtpStatusCode.GeneralFailure, "SMTP server is not configured.");
            }

            // SmtpConfig is read again here, so any settings registered after the check above
            // would be used for the send.
            SmtpClient client = ApplicationContext.CymeVikDbSettings.SmtpConfig.GetClient();
            client.Send(message);
        }

        private static void AddBody(MailMessage mailMessage, string htmlBody, string textBody)
        {
            // The plain-text view is added before HTML, so mail clients that honour view order
            // prefer the HTML part. An empty body adds no view.
            if (!string.IsNullOrEmpty(textBody))
            {
                mailMessage.AlternateViews.Add(AlternateView.CreateAlternateViewFromString(textBody, null, "text/plain"));
            }
            if (!string.IsNullOrEmpty(htmlBody))
            {
                mailMessage.AlternateViews.Add(AlternateView.CreateAlternateViewFromString(htmlBody, null, "text/html"));
            }
        }

        /// <summary>
        /// Splits on semicolons and skips empty entries, so "a@x; ;b@x" yields two addresses.
        /// </summary>
        private static void AddToCollection(MailAddressCollection collection, string addresses)
        {
            if (string.IsNullOrEmpty(addresses))
            {
                return;
            }

            string[] arrValues = addresses.Split(";".ToCharArray());
            foreach (string to in arrValues)
            {
                if (!StringUtils.IsEmpty(to))
                {
                    collection.Add(GetMailAddress(to));
                }
            }
        }

        private static MailMessage CreateMailMessage(string toAddresses, string ccAddresses, string fromAddress, string subject)
        {
            MailMessage cdoMessage = new MailMessage();
            AddToCollection(cdoMessage.To, toAddresses);
            AddToCollection(cdoMessage.CC, ccAddresses);
            cdoMessage.From = GetMailAddress(fromAddress);
            cdoMessage.Subject = subject;
            return cdoMessage;
        }

        private static MailMessage CreateMailMessage(EmailMessage emailMessage)
        {
            MailMessage mailMessage = CreateMailMessage(emailMessage.To, emailMessage.CC, emailMessage.From, emailMessage.Subject);
            AddBody(mailMessage, emailMessage.HtmlBody, emailMessage.TextBody);
            if (!StringUtils.IsEmpty(emailMessage.ReplyToEmail))
            {
                mailMessage.ReplyTo = new MailAddress(emailMessage.ReplyToEmail, emailMessage.ReplyToDisplayName);
            }
            return mailMessage;
        }

        private static MailAddress GetMailAddress(string address)
        {
            // Accepts the "Name (addr@host)" form: "Jo Smith (jo@host)" gives the name "Jo Smith"
            // and the address "jo@host". Without both parentheses, the whole string is parsed as
            // the address.
            int indexOfOpenParanthesis = address.IndexOf("(");
            int indexOfCloseParanthesis = address.IndexOf(")");
            if (indexOfOpenParanthesis > -1 && indexOfCloseParanthesis > -1)
            {
                string name = address.Substring(0, indexOfOpenParanthesis).Trim();
                string emailAddress = address.Substring(indexOfOpenParanthesis + 1, indexOfCloseParanthesis - indexOfOpenParanthesis - 1);
                return new MailAddress(emailAddress, name);
            }
            return new MailAddress(address);
        }
    }
}
