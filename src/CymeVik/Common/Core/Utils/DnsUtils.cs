using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;

namespace CymeVik.Common.Core.Utils
{
    /// <summary>
    /// DNS utility methods, particularly hostname and ip address acquisition
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
    public static class DnsUtils
    {
        #region Static Methods

        /// <summary>
        /// Get the local machine name (hostname)
        /// </summary>
        /// <returns>Local machine name</returns>
        public static string GetHostName()
        {
            return Dns.GetHostName();
        }

        /// <summary>
        /// Get all of the ip address for the specified host name (typically the result of GetHostName)
        /// </summary>
        /// <param name="hostName">host name</param>
        /// <returns>string of ip address values</returns>
        public static string GetIpAddresses(string hostName)
        {
            // Throws a socket exception when the name cannot be resolved.
            var hostEntry = Dns.GetHostEntry(hostName);
            var ipAddresses = "";
            // The result always starts with a newline and has one after every address, so a host
            // with no addresses gives just a newline.
            ipAddresses += Environment.NewLine;
            for (var i = 0; i < hostEntry.AddressList.Length; i++)
            {
                ipAddresses += hostEntry.AddressList[i];
                ipAddresses += Environment.NewLine;
            }
            return ipAddresses;
        }

        #endregion Static Methods
    }
}
