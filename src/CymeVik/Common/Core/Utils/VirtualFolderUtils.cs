/*
 * Builds a list of web application folders on the local machine and maps a virtual folder to its
 * physical directory. GetVirtualFolderNames takes the names of the IIS virtual roots in the
 * registry, adds a fixed development path, and adds each subfolder of the web root that is not
 * already listed. It then drops every entry whose physical folder has no web.config, or whose
 * configuration does not mark it as a CymeVik application. Each lookup reads the registry again;
 * nothing is cached.
 */
using System;
using System.Collections;
using System.IO;
using Microsoft.Win32;
using CymeVik.Common.Core.Configuration;

namespace CymeVik.Common.Core.Utils
{
    public static class VirtualFolderUtils
    {
        private const string DEVELOPMENT_DIRECTORY = @"/GalriNex/CymeVik-2.3/Projects/CymeVik.Web";

        public static IList GetVirtualFolderNames()
        {
            RegistryKey rootKey = Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Services\W3SVC\Parameters\Virtual Roots");

            IList virtualRootList = new ArrayList();
            // Mirrors the registry names so that AddActualDirectories can test membership by key.
            Hashtable virtualRootTable = new Hashtable();

            if (rootKey != null)
            {
                foreach (string folderName in rootKey.GetValueNames())
                {
                    virtualRootList.Add(folderName);
                    virtualRootTable.Add(folderName, folderName);
                }
            }

            // The development path is added even if it is not registered. The filter below removes
            // it unless its resolved folder holds a web.config.
            if (!virtualRootList.Contains(DEVELOPMENT_DIRECTORY))
            {
                virtualRootList.Add(DEVELOPMENT_DIRECTORY);
            }


            AddActualDirectories(virtualRootTable, virtualRootList);

            // Remove all folders that don't reference contain a web.config
            // or reference a CymeVik web application.
            RemoveNonCymeVikFolders(virtualRootList);

            return virtualRootList;
        }

        public static string GetVirtualFolderPhysicalFolder(string virtualFolder)
        {
            RegistryKey rootKey;

            // A physical path may be passed in rather than a virtual path.
            if (Directory.Exists(virtualFolder))
            {
                return virtualFolder;
            }

            rootKey = Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Services\W3SVC\Parameters\Virtual Roots");

            string physicalFolderDescription = null;

            if (rootKey != null)
            {
                // The registry value is a comma-separated description whose first field is the
                // physical path, so a value like "path,flags" returns "path".
                physicalFolderDescription = (string)rootKey.GetValue(virtualFolder);
            }


            if (physicalFolderDescription == null)
            {
                // An unregistered folder is taken to sit under the IIS root, so "/site" becomes
                // the root path followed by "/site". If the root is unknown, concatenating with
                // null leaves just the folder string.
                string rootPath = GetIisRootDirectory();
                return rootPath + virtualFolder;
            }
            else
            {
                string[] dirInfoFields = physicalFolderDescription.Split(new Char[] { ',' });

                return dirInfoFields[0];
            }
        }

        private static void RemoveNonCymeVikFolders(IList virtualFolders)
        {
            // Removing an entry shifts the later ones down, so i is decremented to visit the same
            // index again.
            for (int i = 0; i < virtualFolders.Count; i++)
            {
                string virtFolderName = (string)virtualFolders[i];

                string physicalFolder = GetVirtualFolderPhysicalFolder(virtFolderName);

                // Entries without a web.config are dropped before the factory is asked to read
                // their settings.
                if (!HasWebConfig(physicalFolder))
                {
                    virtualFolders.Remove(virtFolderName);
                    i--;
                }
                else if (!StringUtils.IsEmpty(physicalFolder))
                {
                    CymeVikWebConfigManager webConfigProps = CymeVikWebConfigPropertiesFactory.GetInstance(physicalFolder);

                    if (!webConfigProps.CymeVikApplication)
                    {
                        virtualFolders.Remove(virtFolderName);
                        i--;
                    }
                }
            }
        }

        private static bool HasWebConfig(string folder)
        {
            if (File.Exists(folder + @"\web.config"))
            {
                return true;
            }

            return false;
        }

        private static void AddActualDirectories(Hashtable virtualRootTable, IList virtualRootList)
        {
            // Without the IIS install key, only the registry roots and the development path are
            // considered.
            string rootDir = GetIisRootDirectory();

            if (rootDir == null)
            {
                return;
            }

            foreach (string path in Directory.GetDirectories(rootDir))
            {
                DirectoryInfo dir = new DirectoryInfo(path);
                // Directory names get a leading / to match the form of the registry names; for
                // example, folder shop becomes /shop.
                string folderName = @"/" + dir.Name;
                if (!virtualRootTable.Contains(folderName))
                {
                    virtualRootList.Add(folderName);
                }
            }
        }

        private static string GetIisRootDirectory()
        {
            RegistryKey k = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\InetStp");
            if (k == null)
            {
                return null;
            }
            // Null when the value is absent, which callers treat as having no root.
            string dirInfo = (string)k.GetValue("PathWWWRoot");

            return dirInfo;
        }
    }
}
