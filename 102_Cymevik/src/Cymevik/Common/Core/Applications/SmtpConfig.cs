/*
 * Holds SMTP server settings, builds SmtpClient instances from them and tests them by connecting
 * and sending a test message. TestSettings checks in order: a non-empty server, then a raw TCP
 * connect to the server and port, then a real send. It returns the first failure's message, and
 * null means every step passed. The instance methods pass the current properties to static
 * versions, which can also test values that are not stored yet.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace CymeVik.Common.Core.Applications
{
    public class SmtpConfig
    {

        public bool AreSettingsValid { get; set; }
        public string Domain { get; set; }
        public bool EnableSsl { get; set; }
        /// <summary>
        /// Configured means only that Server is non-empty; port and credentials play no part.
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

        public static string TestSettings(
            string server, string domain, string username, string password, int port, bool enableSsl, string emailAddress, int timeoutSeconds)
        {
            if (string.IsNullOrEmpty(server))
            {
                return "Server cannot be null";
            }

            try
            {
                // A server whose first character is a digit is treated as an IP address and
                // connected with a time limit. Any other server is resolved as a host name.
                string message = char.IsDigit(server[0]) ?
                    ValidateIpAndPort(server, port, timeoutSeconds) :
                    ValidateHostNameAndPort(server, port, timeoutSeconds);

                if (!string.IsNullOrEmpty(message))
                {
                    return message;
                }

                using (SmtpClient client = GetClient(server, domain, username, password, port, enableSsl))
                {
                    return ValidateEmailCanBeSent(client, emailAddress, timeoutSeconds);
                }
            }
            catch (Exception ex)
            {
                // An exception from any step, including ones the helpers do not catch, becomes the
                // returned message.
                return ex.Message;
            }
        }

        internal static SmtpClient GetClient(string server, string domain,
            string username, string password, int port, bool enableSsl)
        {
            var client = new SmtpClient(server);

            // With a username, explicit credentials are set, including the domain when one is
            // given. Without a username, the client uses the process's default credentials.
            if (!string.IsNullOrEmpty(username))
            {
                client.Credentials = !string.IsNullOrEmpty(domain)
                    ? new NetworkCredential(username, password, domain)
                    : new NetworkCredential(username, password);
            }
            else
            {
                client.UseDefaultCredentials = true;
            }

            client.EnableSsl = enableSsl;
            // ServicePoint.MaxIdleTime is in milliseconds, so a pooled connection is closed almost
            // as soon as it goes idle.
            client.ServicePoint.MaxIdleTime = 2;
            client.Port = port;

            return client;
        }

        internal static string ValidateEmailCanBeSent(SmtpClient smtpClient, string emailAddress, int timeoutSeconds)
        {
            try
            {
                // A non-positive timeout keeps the client's default; otherwise seconds become
                // milliseconds, so 30 gives 30000.
                if (timeoutSeconds > 0)
                {
                    smtpClient.Timeout = timeoutSeconds * 1000;
                }
                // The given address is both sender and recipient.
                smtpClient.Send(emailAddress, emailAddress, "SMTP Test Email",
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
            using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                try
                {
                    // The host name is resolved and connected synchronously; the exception text is
                    // returned on failure and null on success.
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
            // A non-positive timeout becomes 10 seconds, so the wait below always ends.
            if (timeoutSeconds <= 0)
            {
                timeoutSeconds = 10;
            }

            using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                IAsyncResult result = socket.BeginConnect(ipAddress, port, null, null);

                // Waits up to the limit, for example 5 seconds as 5000 ms. The message is returned
                // only when the connect has not completed in time.
                bool isConnected = result.AsyncWaitHandle.WaitOne(timeoutSeconds * 1000, true);
                return isConnected ? null : string.Format("Could not connect to IP address {0} at port {1}", ipAddress, port);
            }

        }
    }
}
