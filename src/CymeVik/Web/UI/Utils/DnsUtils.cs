/*
 * Reports the local host name and, for a given host, a text list of the IP addresses it resolves
 * to.
 */
using System;
using System.Net;

namespace CymeVik.Web.UI.Utils
{
    public static class DnsUtils
    {
    	public static string GetHostName()
    	{
            return Dns.GetHostName();
    	}
    	
        public static string GetIpAddresses(string hostName)
        {
            IPHostEntry localHost = Dns.GetHostByName(hostName);

            string info = "";
            // The result starts with a newline and has one after each address, so two addresses
            // give three lines; a name that cannot be resolved throws from the DNS lookup.
            info += Environment.NewLine;
            for (int i = 0; i < localHost.AddressList.Length; i++)
            {
                info += localHost.AddressList[i];
                info += Environment.NewLine;
            }

            return info;
        }
    }
}
