/*
 * Reads facts about the running process and host machine for display, each as a read-only static
 * property computed fresh on every read. The address list is formatted with HTML line breaks, and
 * the OS name is looked up from the platform and version numbers.
 */
using System;
using System.Net;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Core
{
    /// <summary>
    /// Returns information about the current environment.  This is only used to create a
    /// page that displays all this information.
    /// </summary>
    public static class CymeVikSystemInformation
    {
        public static string AspDotNetVersion
        {
            // Environment.Version is the common language runtime version, so the text is that
            // runtime's version number.
            get { return Environment.Version.ToString(); }
        }

        public static string HostName
        {
            get { return Dns.GetHostName(); }
        }

        public static string IpAddresses
        {
            // The text is trimmed first so that no trailing CRLF becomes a stray break, and then
            // each remaining CRLF becomes an HTML break.
            get { return DnsUtils.GetIpAddresses(HostName).Trim().Replace("\r\n", "<br>"); }
        }

        public static string MemoryUsage
        {
            // Dividing twice with integer division truncates bytes to whole megabytes:
            // 1,610,612,736 bytes gives 1536, shown as "1,536 MB". Under 1 MB, the "#,###" pattern
            // prints nothing before " MB".
            get { return (Environment.WorkingSet/1024/1024).ToString("#,###") + " MB"; }
        }

        public static string OsName
        {
            get { return GetOSName(); }
        }

        /// <summary>
        /// Falls back to "Unknown" for any platform or version that the switches do not match, and
        /// always appends the version. For example, Win32NT 5.1 gives "Windows XP, 5.1" followed by
        /// the remaining version parts.
        /// </summary>
        private static string GetOSName()
        {
            OperatingSystem os = Environment.OSVersion;

            // Find the Operating System Name
            string osName = "Unknown";
            switch (os.Platform)
            {
                    //Then find it if it is a Win32Windows
                case PlatformID.Win32Windows:
                    switch (os.Version.Minor)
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
                    //and if it is a Win32NT
                case PlatformID.Win32NT:
                    switch (os.Version.Major)
                    {
                        case 3:
                            osName = ("Windws NT 3.51");
                            break;
                        case 4:
                            osName = ("Windows NT 4");
                            break;
                        case 5:
                            if (os.Version.Minor == 0)
                            {
                                osName = ("Windows 2000");
                            }
                            else if (os.Version.Minor == 1)
                            {
                                osName = ("Windows XP");
                            }
                            else if (os.Version.Minor == 2)
                            {
                                osName = ("Windows Server 2003");
                            }
                            break;
                        // Any major version 6 maps to this name, whatever the minor number is.
                        case 6:
                            osName = ("Longhorn");
                            break;
                    }
                    break;
            }

            // Format string.
            return osName + ", " + os.Version;
        }
    }
}
