/*
 * Reads and edits the MIME map of the local IIS metabase through ADSI. Each method opens the
 * MimeMap entry and works on its MimeMap property of IISMimeType values. Methods that change the
 * map write it back with CommitChanges.
 */
using System.DirectoryServices;
using IISOle;

namespace CymeVik.Web.UI.Core
{
    public static class IisUtils
    {
        public static void AddMimeType(string extension, string type)
        {
            using (var entry = new DirectoryEntry("IIS://Localhost/MimeMap"))
            {
                var mimeMap = entry.Properties["MimeMap"];
                // No duplicate check is made here; AddIfNotRegistered does that first.
                var newType = new MimeMapClass {Extension = extension, MimeType = type};
                mimeMap.Add(newType);
                entry.CommitChanges();
            }
        }

        public static void AddIfNotRegistered(string extension, string type)
        {
            if (!HasMimeType(extension))
                AddMimeType(extension, type);
        }

        public static bool HasMimeType(string extension)
        {
            using(var entry = new DirectoryEntry("IIS://Localhost/MimeMap"))
            {
                var mimeMap = entry.Properties["MimeMap"];
                foreach (IISMimeType mimeType in mimeMap)
                {
                    // This is an exact, case-sensitive match, so the extension must be given in
                    // the same form as stored, e.g. with or without a leading dot, as the map has
                    // it.
                    if (extension == mimeType.Extension)
                        return true;
                }
            }
            return false;
        }

        public static void RemoveMimeType(string extension)
        {
            using (var entry = new DirectoryEntry("IIS://Localhost/MimeMap"))
            {
                var mimeMap = entry.Properties["MimeMap"];
                foreach (IISMimeType mimeType in mimeMap)
                {
                    if (extension == mimeType.Extension)
                    {
                        mimeMap.Remove(mimeType);
                        entry.CommitChanges();
                        // Only the first match is removed, and the loop is left right after the
                        // collection it is walking has changed.
                        break;
                    }
                }
            }
        }
    }
}
