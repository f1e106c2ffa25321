/*
 * Manages one IIS site through ADSI entries built from the server name and the site's Id, so Id
 * must be set before any method is called. CreateApplication adds a virtual directory under the
 * site root and turns it into an application. GetWebApplications lists the virtual directories
 * under the root. HasMimeType searches the site's MimeMap through the IISMimeType COM interface.
 * Each method opens and disposes its own entry, so no directory state is shared between calls.
 */
using System.Collections.Generic;
using System.DirectoryServices;
using IISOLE = IISOle;

namespace CymeVik.Web.UI.Core.Iis.Impl
{
    public class Iis6WebSite : IIisWebSite
    {
        #region Properties

        public string Id { get; set; }
        public string Name { get; set; }
        private string Server { get; set; }

        #endregion

        #region Constructors

        public Iis6WebSite(string server)
        {
            Server = server;
        }

        #endregion

        #region IIS ApplicationPool Based

        public void CreateApplication(string path, string physicalPath, string applicationPoolName, bool createPool)
        {
            var entryPath = string.Format("IIS://{0}/w3svc/{1}/root", Server, Id); 
            using (DirectoryEntry site = new DirectoryEntry(entryPath))
            {
                DirectoryEntry vDir = site.Children.Add(path, "IisWebVirtualDir");
                vDir.Properties["AccessRead"][0] = true;
                vDir.Properties["AccessScript"][0] = true;
                vDir.Properties["Path"][0] = physicalPath;
                // The virtual directory is committed first so that it exists in the metabase
                // before AppCreate3 is invoked on it.
                vDir.CommitChanges();
                vDir.Invoke("AppCreate3", new object[] { 2, applicationPoolName, createPool });
                // Commits any remaining changes on the parent entry.
                site.CommitChanges();
            }
        }

        public List<IIisWebApplication> GetWebApplications()
        {
            var entryPath = string.Format("IIS://{0}/w3svc/{1}/root", Server, Id); 
            var results = new List<IIisWebApplication>();
            using (DirectoryEntry directoryEntry = new DirectoryEntry(entryPath))
            {
                foreach (DirectoryEntry child in directoryEntry.Children)
                {
                    if (child.SchemaClassName == "IIsWebVirtualDir")
                    {
                        string physicalPath = child.Properties["Path"].Value.ToString();
                        // The entry's ADSI path is passed as the application id, and the entry
                        // name is passed as its path.
                        var application = new Iis6WebApplication(child.Path, child.Name, physicalPath);
                        results.Add(application);
                    }
                }
            }
            return results;
        }
        
        #endregion

        public bool HasPort(int port)
        {
            var entryPath = string.Format("IIS://{0}/w3svc/{1}/root", Server, Id); 
            using (var site = new DirectoryEntry(entryPath))
            {
                var properties = new Dictionary<string, object>();
                foreach (string prop in site.Properties.PropertyNames)
                {
                    properties.Add(prop, site.Properties[prop]);
                }

                var value = site.Properties["SecureBindings"].Value.ToString();
            }

            return false;
        }

        public bool HasMimeType(string extension)
        {
            var entryPath = string.Format("IIS://{0}/w3svc/{1}", Server, Id);
            PropertyValueCollection mimeTypes;
            using (var site = new DirectoryEntry(entryPath + "/MimeMap"))
            {
                mimeTypes = site.Properties["MimeMap"];
                foreach (var mimeType in mimeTypes)
                {
                    // Each MimeMap value is a COM object read through the IISMimeType interface.
                    // The extension comparison that follows is ordinal and case-sensitive.
                    var mime = (IISOLE.IISMimeType)mimeType;
                    if (extension == mime.Extension)
                    {
                        // Returning from inside the using block still disposes the entry.
                        return true;
                    }
                }
            }

            return false;
        }

        public void RegisterMimeType(string extension, string mimeType)
        {
        }
    }
}
