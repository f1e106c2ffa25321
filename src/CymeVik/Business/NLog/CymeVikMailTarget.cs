using System;
using System.ComponentModel;
using static CymeVik.Common.Core.Loggers;
using NLog;
using NLog.Common;
using NLog.Config;
using NLog.LayoutRenderers;
using NLog.Layouts;
using System.Net.Mail;
using NLog.Targets;
using System.Linq;
using System.Text;
using System.Threading;
using CymeVik.Business.Config;

namespace CymeVik.Business.NLog
{
    /// <summary>
    /// NLog mail target that takes its server, port and credentials from the application's database
    /// settings instead of the NLog configuration, and can redirect recipients to a configured
    /// error address.
    /// </summary>
    [Target("CymeVikMail")]
    public class CymeVikMailTarget : TargetWithLayoutHeaderAndFooter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CymeVikMailTarget" /> class.
        /// The default value of the layout is: <code>${message}${newline}</code>
        /// </summary>
        public CymeVikMailTarget()
        {
            // Body is an alias for the base Layout, so this sets the layout each event is rendered
            // with.
            this.Body = "${message}${newline}";
            this.Subject = "Message from NLog on ${machinename}";
            this.Encoding = System.Text.Encoding.UTF8;
            this.Enabled = "true";
        }
        /// <summary>
        /// Gets or sets the From address.
        /// </summary>
        /// <docgen category="Message Options" order="10" />
        [RequiredParameter]
        public Layout From { get; set; }

        /// <summary>
        /// Gets or sets the To address.
        /// </summary>
        /// <docgen category="Message Options" order="10" />
        [RequiredParameter]
        public Layout To { get; set; }

        /// <summary>
        /// Gets or sets the CC address.
        /// </summary>
        /// <docgen category="Message Options" order="10" />
        public Layout CC { get; set; }

        /// <summary>
        /// Gets or sets the BCC address.
        /// </summary>
        /// <docgen category="Message Options" order="10" />
        public Layout Bcc { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether header and footer should add a new line.
        /// </summary>
        /// <docgen category="Message Options" order="10" />
        public bool AddNewLines { get; set; }

        /// <summary>
        /// Gets or sets the mail subject.
        /// </summary>
        /// <docgen category="Message Options" order="10" />
        [RequiredParameter]
        [DefaultValue("Message from NLog on ${machinename}")]
        public Layout Subject { get; set; }


        /// <summary>
        /// Gets or sets the body of the mail message.
        /// </summary>
        /// <docgen category="Message Options" order="10" />
        [DefaultValue("${message}")]
        public Layout Body
        {
            get { return Layout; }
            set { Layout = value; }
        }

        /// <summary>
        /// Gets or sets the flag to disable sending mail.
        /// </summary>
        /// <docgen category="SMTP Options" order="10" />
        [DefaultValue(true)]
        public Layout Enabled { get; set; }

        /// <summary>
        /// Gets or sets the encoding for mail message.
        /// </summary>
        /// <docgen category="Message Options" order="10" />
        [DefaultValue("UTF8")]
        public Encoding Encoding { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to send message as HTML instead of plain text.
        /// </summary>
        /// <docgen category="Message Options" order="10" />
        [DefaultValue(false)]
        public bool Html { get; set; }

        /// <summary>
        /// Gets the SMTP Server to be used for sending.
        /// </summary>
        /// <docgen category="SMTP Options" order="10" />
        public Layout SmtpServer
        {
            // Empty server when settings are not loaded yet; sending then fails and is reported
            // through the events' continuations.
            get
            {
                if (ApplicationContext.CymeVikDbSettings == null ||
                    ApplicationContext.CymeVikDbSettings.SmtpConfig.Server == null) return "";
                return ApplicationContext.CymeVikDbSettings.SmtpConfig.Server;
            }
        }

        /// <summary>
        /// Gets the mode of SMTP Authentication.
        /// </summary>
        /// <docgen category="SMTP Options" order="10" />
        [DefaultValue("None")]
        public SmtpAuthenticationMode SmtpAuthentication
        {
            // Always Basic, so the NTLM branch below is never taken and the database username and
            // password are always sent.
            get { return SmtpAuthenticationMode.Basic; }
        }   

        /// <summary>
        /// Gets the username used to connect to SMTP server (used when SmtpAuthentication is set to "basic").
        /// </summary>
        /// <docgen category="SMTP Options" order="10" />
        public Layout SmtpUsername
        {
            get
            {
                if (ApplicationContext.CymeVikDbSettings == null ||
                    ApplicationContext.CymeVikDbSettings.SmtpConfig.Username == null) return "";
                return ApplicationContext.CymeVikDbSettings.SmtpConfig.Username;
            }
        }

        /// <summary>
        /// Gets the password used to authenticate against SMTP server (used when SmtpAuthentication is set to "basic").
        /// </summary>
        /// <docgen category="SMTP Options" order="10" />
        public Layout SmtpPassword
        {
            get
            {
                if (ApplicationContext.CymeVikDbSettings == null ||
                    ApplicationContext.CymeVikDbSettings.SmtpConfig.Password == null) return "";
                return ApplicationContext.CymeVikDbSettings.SmtpConfig.Password;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the SSL (secure sockets layer) should be used when communicating with SMTP server.
        /// </summary>
        /// <docgen category="SMTP Options" order="10" />
        [DefaultValue(false)]
        public bool EnableSsl { get; set; }

        /// <summary>
        /// Gets the port number that SMTP Server is listening on.
        /// </summary>
        /// <docgen category="SMTP Options" order="10" />
        [DefaultValue(25)]
        public int SmtpPort
        {
            get
            {
                // Falls back to the standard SMTP port 25 only when no database settings exist.
                return ApplicationContext.CymeVikDbSettings == null ?
                    25 : ApplicationContext.CymeVikDbSettings.SmtpConfig.Port;
            }
        }

        /// <summary>
        /// Virtual and internal so a test can supply its own client.
        /// </summary>
        internal virtual System.Net.Mail.SmtpClient CreateSmtpClient()
        {
            return new System.Net.Mail.SmtpClient();
        }

        /// <summary>
        /// Send the given logging event.
        /// </summary>
        /// <param name="logEvent">The logging event.</param>
        protected override void Write(AsyncLogEventInfo logEvent)
        {
            Write(new[] { logEvent });
        }

        /// <summary>
        /// Send the given array of log events.
        /// </summary>
        /// <param name="logEvents">The logging event.</param>
        protected override void Write(AsyncLogEventInfo[] logEvents)
        {
            // All events in a batch go out as one message.
            ProcessSingleMailMessage(logEvents.ToList());
        }

        /// <summary>
        /// Sends the list of events as a single mail message.
        /// </summary>
        /// <param name="events">List of logging events for this group</param>
        private void ProcessSingleMailMessage(System.Collections.Generic.List<AsyncLogEventInfo> events)
        {

            try
            {
                // Header renders from the first event, while footer, settings and recipients
                // render from the last.
                var firstLogEvent = events[0].LogEvent;
                var lastLogEvent = events[events.Count - 1].LogEvent;

                //check if the target is enabled
                if (!bool.Parse(Enabled.Render(lastLogEvent)))
                {
                    Application.Info("Email not sent because Enabled property is false.");
                    return;
                }

                StringBuilder mailBody = new StringBuilder();

                if (Header != null)
                {
                    mailBody.Append(this.Header.Render(firstLogEvent));
                    if (this.AddNewLines)
                        mailBody.Append("\n");
                }

                foreach (var eventInfo in events)
                {
                    mailBody.Append(this.Layout.Render(eventInfo.LogEvent));
                    if (this.AddNewLines)
                        mailBody.Append("\n");
                }

                if (Footer != null)
                {
                    mailBody.Append(this.Footer.Render(lastLogEvent));
                    if (this.AddNewLines)
                        mailBody.Append("\n");
                }

                using (var msg = new MailMessage())
                {
                    this.SetupMailMessage(msg, lastLogEvent);

                    // No recipients means nothing is sent, and the events' continuations are never
                    // called on this path.
                    if (msg.To.Count == 0)
                    {
                        return;
                    }

                    msg.Body = mailBody.ToString();

                    using (var smtpClient = this.CreateSmtpClient())
                    {
                        smtpClient.Host = this.SmtpServer.Render(lastLogEvent);
                        smtpClient.Port = this.SmtpPort;
                        smtpClient.EnableSsl = this.EnableSsl;

                        InternalLogger.Debug("Sending mail to {0} using {1}:{2} (ssl={3})",
                            msg.To, smtpClient.Host, smtpClient.Port, smtpClient.EnableSsl);
                        InternalLogger.Trace("  Subject: '{0}'", msg.Subject);
                        InternalLogger.Trace("  From: '{0}'", msg.From.ToString());

                        if (this.SmtpAuthentication == SmtpAuthenticationMode.Ntlm)
                        {
                            InternalLogger.Trace("  Using NTLM authentication.");
                            smtpClient.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;
                        }

                        if (this.SmtpAuthentication == SmtpAuthenticationMode.Basic)
                        {
                            var username = this.SmtpUsername.Render(lastLogEvent);
                            var password = this.SmtpPassword.Render(lastLogEvent);

                            // Only the password length is logged, masked with asterisks.
                            InternalLogger.Trace("  Using basic authentication: Username='{0}' Password='{1}'",
                                username, new string('*', password.Length));
                            smtpClient.Credentials = new System.Net.NetworkCredential(username, password);
                        }

                        smtpClient.Send(msg);

                        // Continuations run only after a successful send, telling NLog each event
                        // was handled.
                        foreach (var ev in events)
                            ev.Continuation(null);
                    }
                }
            }
            catch (Exception exception)
            {
                // These exceptions are rethrown because the process cannot recover from them;
                // everything else is passed to each event's continuation.
                if (exception is StackOverflowException ||
                    exception is ThreadAbortException ||
                    exception is OutOfMemoryException)
                {
                    throw;
                }

                foreach (var ev in events)
                    ev.Continuation(exception);
            }
        }


        private void SetupMailMessage(MailMessage msg, LogEventInfo logEvent)
        {
            msg.From = new MailAddress(this.From.Render(logEvent));
            var to = this.To.Render(logEvent);
            // A non-empty configured error address replaces the configured To list entirely.
            if(!string.IsNullOrEmpty(ApplicationContext.CymeVikSettings.ErrorEmailAddress))
                to = ApplicationContext.CymeVikSettings.ErrorEmailAddress;
            // Addresses are separated by semicolons; empty entries, such as from a trailing ";",
            // are skipped.
            foreach (var address in to.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                msg.To.Add(address);
            }

            if (this.Bcc != null)
                foreach (var address in this.Bcc.Render(logEvent).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    msg.Bcc.Add(address);
                }

            if (this.CC != null)
                foreach (var address in this.CC.Render(logEvent).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    msg.CC.Add(address);
                }

            msg.Subject = this.Subject.Render(logEvent);
            msg.BodyEncoding = this.Encoding;
            msg.IsBodyHtml = this.Html;
            msg.Priority = MailPriority.Normal;
        }
    }
}
