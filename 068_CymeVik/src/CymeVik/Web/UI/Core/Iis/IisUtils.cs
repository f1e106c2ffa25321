using Microsoft.Web.Administration;

namespace CymeVik.Web.UI.Core.Iis
{
    /// <summary>
    /// IIS Utility Methods for IIS 4.0, 5. 5.1. 6. and 7
    /// </summary>
    public static class IisUtils
    {
        /// <summary>
        /// Returns the version of IIS installed on the machine.
        /// This is used for autodetection 
        /// </summary>
        /// <returns>IIS version as a string</returns>
        public static string GetIisVersion()
        {
            // Returned unchanged when none of the checks below succeed.
            string version = "";

            // Checks run oldest first and the first match wins, so a machine passing several
            // checks reports the oldest.
            if (IisDetection.IsIis4Installed())
            {
                version = "4.0";
            }
            else if (IisDetection.IsIis5Installed())
            {
                version = "5.0";
            }
            else if (IisDetection.IsIis51Installed())
            {
                version = "5.1";
            }
            else if (IisDetection.IsIis6Installed())
            {
                version = "6.0";
            }
            else if (IisDetection.IsIis7Installed())
            {
                version = "7.0";
            }

            return version;
        }
    }
}
