/*
 * Static read-only properties gather host details for display: runtime version, host name, IP
 * addresses, working-set memory and an OS label. Nothing is cached, so every read queries the
 * environment or DNS again. IpAddresses depends on HostName, so both reflect the same machine
 * name.
 */
using System;
using CymeVik.Common.Core.Utils;
using System.Net;

namespace CymeVik.Web.UI.Core
{
    public static class CymeVikSystemInformation
    {

        public static String AspDotNetVersion
        {
            get { return Environment.Version.ToString(); }
        }

        public static String HostName
        {
            get { return Dns.GetHostName(); }
        }

        public static String IpAddresses
        {
            // The text is trimmed and any line breaks become <br> tags so it can go straight into
            // HTML.
            get { return DnsUtils.GetIpAddresses(HostName).Trim().Replace(Environment.NewLine,"<br>"); }
        }

        public static String MemoryUsage
        {
            // Integer division by 1048576 turns bytes into whole megabytes; for example 157286400
            // bytes becomes 150 and is shown as "150 MB".
            get { return (Environment.WorkingSet / 1048576).ToString("#,###") + " MB"; }
        }

        public static String OsName
        {
            get { return GetOSName(); }
        }

        /// <summary>
        /// Returns the name of the operating system
        /// </summary>
        private static string GetOSName()
        {
            OperatingSystem osInfo = Environment.OSVersion;
            String osName = "Unknown";

            // The label is chosen by platform first, then by version number; any combination not
            // listed keeps "Unknown".
            switch (osInfo.Platform)
            {
                case PlatformID.Win32Windows:
                    {
                        // The Win32Windows family is told apart by minor version; for example
                        // version 4.10 yields "Windows 98".
                        switch (osInfo.Version.Minor)
                        {
                            case 0:
                                osName = "Windows 95";
                                break;
                            case 10:
                                osName = "Windows 98";
                                break;
                            case 90:
                                osName = "Windows ME";
                                break;
                        }

                        break;
                    }
                case PlatformID.Win32NT:
                    {
                        // NT-based systems are told apart by major version, with major 5 further
                        // split by minor; for example 5.1 yields "Windows XP".
                        switch (osInfo.Version.Major)
                        {
                            case 3:
                                osName = "Windws NT 3.51";
                                break;
                            case 4:
                                osName = "Windows NT 4";
                                break;
                            case 5:
                                if (osInfo.Version.Minor == 0)
                                    osName = "Windows 2000";
                                else if (osInfo.Version.Minor == 1)
                                    osName = "Windows XP";
                                else if (osInfo.Version.Minor == 2)
                                    osName = "Windows Server 2003";
                                break;
                            case 6:
                                osName = "Longhorn";
                                break;
                        }

                        break;
                    }
            }

            // The raw version is always appended, for example "Unknown, 10.0.19045.0" when nothing
            // matched.
            return osName + ", " + osInfo.Version;
        }
    }
}
