/*
 * Holds SMTP settings and checks them. TestSettings first probes the server's port over TCP: with
 * a timed asynchronous connect when the server starts with a digit, and a plain connect otherwise.
 * It then builds an SmtpClient from the same values and sends a test email to the given address.
 * Each check returns null on success or an error message, and exceptions are turned into their
 * messages rather than thrown.
 */
using System;
using System.Net.Mail;

namespace CymeVik.Common.Core.Applications
{
    public class SmtpConfig
    {
        public bool AreSettingsValid { get; set; }
        public string Domain { get; set; }
        public bool EnableSsl { get; set; }
        /// <summary>
        /// Only the server decides this; the port, credentials and AreSettingsValid are not
        /// checked.
        /// </summary>
        public bool IsConfigured { get { return !String.IsNullOrEmpty(Server); } }
        public bool IgnoreInvalidSmtpSettings { get; set; }
        public string Password { get; set; }
        public int Port { get; set; }
        public string Server { get; set; }
        public string Username { get; set; }

        public SmtpConfig() { }

        public SmtpConfig(string server, string domain, string username, string password, int port, bool areSettingsValid)
        {
            Server = server;
            Domain = domain;
            Username = username;
            Password = password;
            Port = port;
            AreSettingsValid = areSettingsValid;
        }

        public SmtpClient GetClient()
        {
            return GetClient(Server, Domain, Username, Password, Port, EnableSsl);
        }

        public string TestSettings(string emailAddress, int timeoutSeconds)
        {
            return TestSettings(Server, Domain, Username, Password, Port, EnableSsl, emailAddress, timeoutSeconds);
        }

        public static string TestSettings(string server, string domain, string username, string password, int port, bool enableSsl, string emailAddress, int timeoutSeconds)
        {
            if (String.IsNullOrEmpty(server))
                return "Server cannot be null";

            try
            {
                // A leading digit is taken to mean an IP address and goes to ValidateIpAndPort; a
                // name starting with a letter goes to ValidateHostNameAndPort. A port message
                // stops the test before any mail is sent.
                string msg = Char.IsDigit(server[0]) ? ValidateIpAndPort(server, port, timeoutSeconds) : ValidateHostNameAndPort(server, port, timeoutSeconds);

                if (!String.IsNullOrEmpty(msg))
                    return msg;

                // The client is disposed after the test send, which closes its connection.
                using (var smtpClient = GetClient(server, domain, username, password, port, enableSsl))
                {
                    return ValidateEmailCanBeSent(smtpClient, emailAddress, timeoutSeconds);
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Shared by the instance GetClient and the static TestSettings, so both build clients the
        /// same way.
        /// </summary>
        internal static SmtpClient GetClient(string server, string domain, string username, string password, int port, bool enableSsl)
        {
            var client = new SmtpClient(server);

            // With a username, a NetworkCredential is built, including the domain only when one is
            // set; without a username, the credentials of the current security context are used.
            if (!String.IsNullOrEmpty(username))
                client.Credentials = String.IsNullOrEmpty(domain) ? new System.Net.NetworkCredential(username, password) : new System.Net.NetworkCredential(username, password, domain);
            else
                client.UseDefaultCredentials = true;

            client.EnableSsl = enableSsl;
            // MaxIdleTime is in milliseconds, so the pooled connection is closed almost as soon as
            // it goes idle.
            client.ServicePoint.MaxIdleTime = 2;
            client.Port = port;

            return client;
        }

        internal static string ValidateEmailCanBeSent(SmtpClient smtpClient, string emailAddress, int timeoutSeconds)
        {
            try
            {
                // Seconds become milliseconds, e.g. 30 gives 30000; zero or less leaves the
                // client's default timeout.
                if (timeoutSeconds > 0)
                    smtpClient.Timeout = timeoutSeconds * 1000;

                // The test mail uses the same address as both sender and recipient.
                smtpClient.Send(
                    emailAddress,
                    emailAddress,
                    "SMTP Test Email",
                    "This email is being sent to test the SMTP settings in Cymevik.");
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            return null;
        }

        internal static string ValidateHostNameAndPort(string hostName, int port, int timeoutSeconds)
        {
            // IPv4 only; the connect blocks until it succeeds or fails, and the socket is closed
            // when the using block ends.
            using (var socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp))
            {
                try
                {
                    socket.Connect(hostName, port);
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }

                return null;
            }
        }

        internal static string ValidateIpAndPort(string ipAddress, int port, int timeoutSeconds)
        {
            // Zero or negative means 10 seconds, so the wait below is 10000 ms.
            if (timeoutSeconds <= 0)
                timeoutSeconds = 10;

            using (var socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp))
            {
                // WaitOne returns true once the asynchronous connect completes within the timeout,
                // which gives null; otherwise the result is a message naming the address and port.
                // The socket is disposed on return in both cases.
                return
                    socket.BeginConnect(ipAddress, port, null, null).AsyncWaitHandle.WaitOne(timeoutSeconds * 1000, true)
                    ? null
                    : String.Format("Could not connect to IP address {0} at port {1}", ipAddress, port);
            }
        }
    }
}
