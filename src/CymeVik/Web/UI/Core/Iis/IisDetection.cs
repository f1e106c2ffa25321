/*
 * Each public check passes a major version, plus a minor version for the two 5.x checks only, to
 * IsVersionInstalled, which opens the registry key afresh on every call.
 */
using Microsoft.Win32;

namespace CymeVik.Web.UI.Core.Iis
{
    /// <summary>
    /// Tells which IIS version is installed from the version numbers IIS setup writes under
    /// HKLM\SOFTWARE\Microsoft\InetStp. Where that key is missing every check is false.
    /// </summary>
    public static class IisDetection
    {
        private const string InetStpKey = @"SOFTWARE\Microsoft\InetStp";

        public static bool IsIis4Installed()
        {
            return IsVersionInstalled(4, null);
        }

        public static bool IsIis5Installed()
        {
            return IsVersionInstalled(5, 0);
        }

        public static bool IsIis51Installed()
        {
            return IsVersionInstalled(5, 1);
        }

        public static bool IsIis6Installed()
        {
            return IsVersionInstalled(6, null);
        }

        public static bool IsIis7Installed()
        {
            return IsVersionInstalled(7, null);
        }

        private static bool IsVersionInstalled(int majorVersion, int? minorVersion)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(InetStpKey))
            {
                // A missing key, a MajorVersion value that is not a DWORD (read as int), or a
                // different major number all give false.
                if (key == null || !(key.GetValue("MajorVersion") is int major) || major != majorVersion)
                {
                    return false;
                }
                // A null minor matches any minor value. With MajorVersion 5 and MinorVersion 1,
                // IsIis5Installed is false and IsIis51Installed is true.
                return minorVersion == null || (key.GetValue("MinorVersion") is int minor && minor == minorVersion.Value);
            }
        }
    }
}
