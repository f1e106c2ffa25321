/*
 * Reports the installed IIS version as a short version string by running detection checks in a
 * fixed order.
 */
namespace CymeVik.Web.UI.Core.Iis
{
    public static class IisUtils
    {
        public static string GetIisVersion()
        {
            string iisVersion = "";
            // The checks run from oldest to newest and the first that succeeds wins; if none
            // succeeds, an empty string is returned.
            if (IisDetection.IsIis4Installed())
                iisVersion = "4.0";
            else if (IisDetection.IsIis5Installed())
                iisVersion = "5.0";
            else if (IisDetection.IsIis51Installed())
                iisVersion = "5.1";
            else if (IisDetection.IsIis6Installed())
                iisVersion = "6.0";
            else if (IisDetection.IsIis7Installed())
                iisVersion = "7.0";

            return iisVersion;
        }
    }
}
