/*
 * Finds installed .NET Framework versions by their aspnet_regiis.exe, builds that tool's path for
 * a version, and uses it to list or install ASP.NET script maps. The IIS version comes from the
 * IIS directory service's INFO node. GetVirtualFolderDotNetVersion depends on
 * GetAspNetRegIisExePath, which depends on the directory scan.
 */
using System;
using System.Collections;
using System.DirectoryServices;
using System.IO;
using System.Text.RegularExpressions;

namespace CymeVik.Common.Core.Web
{
    [Obsolete]
    public class IisEnvironment
    {
        public const string IIS_PATH = "IIS://localhost/W3SVC";

        /// <summary>
        ///   Read the available versions of the .NET framework.
        /// </summary>
        /// <returns></returns>
        public static string[] GetInstalledDotNetVersions()
        {
            string dirName = Environment.SystemDirectory + "\\..\\Microsoft.NET\\Framework";
            DirectoryInfo dirInfo = new DirectoryInfo(dirName);
            // The pattern matches folders such as "v2.0.50727"; Substring(1) drops the leading
            // "v", giving "2.0.50727".
            DirectoryInfo[] dirs = dirInfo.GetDirectories("v?.?.*");
            ArrayList versions = new ArrayList();
            foreach (DirectoryInfo dir in dirs)
            {
                string iisRegFile = dir.FullName + "\\aspnet_regiis.exe";
                if (File.Exists(iisRegFile))
                    versions.Add(dir.Name.Substring(1));
            }
            return versions.ToArray(typeof (string)) as string[];
        }

        public static string GetAspNetRegIisExePath()
        {
            string[] versions = GetInstalledDotNetVersions();
            // Takes the first version in directory enumeration order, so at least one framework
            // folder containing aspnet_regiis.exe must exist.
            string version = versions[0];
            return GetAspNetRegIisExePath(version);
        }

        public static string GetAspNetRegIisExePath(string version)
        {
            string windir = Environment.GetEnvironmentVariable("windir");
            // Builds the path from the windir variable without checking that the file exists.
            string iisRegFile = String.Format("{0}\\Microsoft.NET\\Framework\\v{1}\\aspnet_regiis.exe", windir, version);
            return iisRegFile;
        }

        /// <summary>
        ///   Determine the server type
        /// </summary>
        /// <param name="iisPath"> </param>
        /// <returns> </returns>
        public static WebServerType GetWebServerType(string iisPath)
        {
            DirectoryEntry de;

            try
            {
                de = new DirectoryEntry(iisPath + "/INFO");
            }
            catch
            {
                return WebServerType.Unknown;
            }

            int majorVersion = 0;
            try
            {
                // Any failure here, such as a missing property or a non-integer value, is reported
                // as IIS5.
                majorVersion = (int) de.Properties["MajorIISVersionNumber"].Value;
            }
            catch
            {
                return WebServerType.IIS5;
            }

            // Only 6 and 7 are recognised; a major version of 8, for example, yields Unknown.
            switch (majorVersion)
            {
                case 6:
                    return WebServerType.IIS6;
                case 7:
                    return WebServerType.IIS7;
                default:
                    return WebServerType.Unknown;
            }
        }

        public static string GetVirtualFolderDotNetVersion(string virtualFolder)
        {
            string execPath = GetAspNetRegIisExePath();
            if (File.Exists(execPath))
            {
                string response = ProcessUtils.RunProcess(execPath, "-lk");
                // Looks for the folder name, a slash and a version number in the tool's listing;
                // when nothing matches, Groups[1].Value is an empty string, while null is returned
                // only when the tool is missing.
                Match match = Regex.Match(response, virtualFolder + @"/\s*(?<1>[[12]\.[01]\.[0-9]*)");
                return match.Groups[1].Value;
            }
            return null;
        }

        public static void InstallAndEnableAspNet(string version)
        {
            string execPath = GetAspNetRegIisExePath(version);
            // The tool's output is discarded, and the version's executable is not checked for
            // existence.
            ProcessUtils.RunProcess(execPath, "-i -enable");
        }
    }
}
