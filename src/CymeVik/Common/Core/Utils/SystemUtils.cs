/*
 * Static helpers for the host process: a write probe that checks whether given credentials can
 * write to a folder, a lookup of the account the web server runs under, culture and short-date
 * settings for the current thread, and the paths to the application, the projects folder and the
 * service's config file. The culture and date-format setters both change the current thread, so
 * the one called last wins, and the path helpers fall back to fixed folders when no web request is
 * running.
 */
using System;
using Microsoft.Win32;
using CymeVik.Common.Core.Applications;
using System.Threading;
using System.Globalization;
using System.IO;
using System.Web;
using CymeVik.Common.Core.Db;
using CymeVik.Common.Core.Web;

namespace CymeVik.Common.Core.Utils
{
    public static class SystemUtils
    {
        #region Security

        /// <summary>
        /// Returns true only if the given account can create and then delete a file in the folder;
        /// any exception along the way gives false.
        /// </summary>
        public static bool DoesUserHaveAccessToPath(string username, string password, string path)
        {
            // This check runs under the process's own identity, before impersonation starts.
            if (!Directory.Exists(path))
                return false;

            // Only the last path segment of a fresh temp file name is kept, which gives a name
            // unlikely to clash in the target folder.
            string[] tmpName = Path.GetTempFileName().Split("\\".ToCharArray());
            ImpersonationHelper ih = new ImpersonationHelper(username, password);
            ih.Impersonate();
            try
            {
                // The probe file is written and deleted while impersonating, so a write or delete
                // that is denied lands in the catch.
                string tmpPath = path + @"\" + tmpName[tmpName.Length - 1];
                FileUtils.AppendToFile(tmpPath, "Testing");
                File.Delete(tmpPath);
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                // The finally block drops the impersonation on every path, including the early
                // return true.
                ih.Unimpersonate();
            }
        }

        static public string GetAspUser()
        {
            RegistryKey hklm = Registry.LocalMachine;
            RegistryKey sk = hklm.OpenSubKey(@"Software\Microsoft\InetStp");
            string version = (string)sk.GetValue("VersionString");
            // The second space-separated token of the version string is parsed as a number; for
            // example "Version 7.5" gives 7.5, so the account is NETWORK SERVICE, and anything
            // below 6 gives ASPNET.
            decimal ver = decimal.Parse(version.Split(" ".ToCharArray())[1]);
            if (ver < 6)
                return Environment.MachineName + "\\ASPNET";
            else
                return Environment.MachineName + "\\NETWORK SERVICE";
        }
        #endregion

        #region Software Installation

        static public string GetApplicationPhysicalPath()
        {
            string physicalAppPath;
            // Outside a web request, such as in a tool or a test, a fixed folder under the
            // projects directory is used instead.
            if(HttpContext.Current != null)
            {
                physicalAppPath = HttpContext.Current.Request.PhysicalApplicationPath;
            }
            else
            {
                physicalAppPath = GetProjectsDirectory() + @"\StudyRallato.WWW";
            }
            return physicalAppPath;
        }


        public static void SetCulture(string language)
        {
            if (!ApplicationContext.CymeVikSettings.AllowCulturePreference)
            {
                return;
            }

            // A null, empty or "Default" language keeps the current culture. An unknown culture
            // name makes the CultureInfo constructor throw.
            if (!String.IsNullOrEmpty(language) && language != "Default")
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo(language);
                Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            }
        }



        public static void SetDateFormat(string dateFormat, bool allowDateFormatPreference)
        {
            if (!allowDateFormatPreference || String.IsNullOrEmpty(dateFormat))
            {
                return;
            }
            else
            {
                // Clone gives a writable copy, so the pattern can be set even when the current
                // culture is read-only. Only ShortDatePattern changes; a later SetCulture replaces
                // the whole culture and drops it.
                CultureInfo customCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
                customCulture.DateTimeFormat.ShortDatePattern = dateFormat;
                Thread.CurrentThread.CurrentCulture = customCulture;
                Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            }
        }



        public static string GetProjectsDirectory()
        {
            // This rooted path has no drive letter, so it resolves against the current drive.
            String galriNexDirectory = "\\GalriNex\\CymeVik-2.32\\Projects";
            if (Directory.Exists(galriNexDirectory))
                return galriNexDirectory;

            galriNexDirectory = @"c:\GalriNex\CymeVik-2.50\Projects";
            if (Directory.Exists(galriNexDirectory)) 
                return galriNexDirectory; 

            // When neither folder exists, the second path is returned anyway.
            return galriNexDirectory;
        }

        public static string GetCymeVikServiceConfigPath()
        {
            // The service is first looked for in a Service folder beside the process folder. Its
            // config file is the executable's path with ".config" appended.
            string p = FileUtils.CurrentProcessDirectory + @"\..\Service\CymeVikService.exe";
            if(File.Exists(p))
            {
                return p + ".config";
            }
            else
            {
                DirectoryInfo d = new DirectoryInfo(FileUtils.CurrentProcessDirectory); 
                // The loop climbs until the parent's name ends with the marker, compared
                // case-insensitively, so d ends up one level below that folder.
                while(d != null && d.Parent != null && !d.Parent.Name.ToUpper().EndsWith("GALRINEX")) 
                { 
                    d = d.Parent; 
                }
                // A null parent means the walk reached the drive root without finding the marker.
                if (d == null || d.Parent == null)
                    throw new Exception("Cannot determine CymeVikService path.");

                // We should have the CymeVik Projects directory here. Let's find the service executable
                string potentialServicePath = d.FullName + @"\Projects\CymeVikService\bin\Debug\CymeVikService.exe.config";
                if (!File.Exists(potentialServicePath))
                {
                    throw new Exception("CymeVikService config file does not exist! " + potentialServicePath);
                }
                else
                    return potentialServicePath;
            }
        }
        #endregion
    }
}
