using System.Collections.Generic;
using System.Linq;
using Microsoft.Web.Administration;

namespace CymeVik.Web.UI.Core.Iis.Impl
{
    /// <summary>
    /// Wraps one IIS site together with the ServerManager it came from; changes made through it are
    /// not saved here, so committing them is up to whoever owns the ServerManager.
    /// </summary>
    public class Iis7WebSite : IIisWebSite
    {
        #region "Construction"

        public Iis7WebSite(ServerManager serverManager, Site site)
        {
            _serverManager = serverManager;
            _site = site;
        }

        #endregion

        #region "Fields"

        private readonly ServerManager _serverManager;

        private readonly Site _site;

        #endregion

        #region IIisWebSite Members

        public string Id
        {
            get { return _site.Id.ToString(); }
        }

        public string Name
        {
            get { return _site.Name; }
        }

        public void CreateApplication(string path, string physicalPath, string applicationPoolName, bool createPool)
        {
            // The application is assigned to the named pool, which is created first when createPool
            // is set and the pool does not exist yet; without a pool name it takes the site's default pool.
            Application application = _site.Applications.Add(path, physicalPath);
            if (!string.IsNullOrEmpty(applicationPoolName))
            {
                if (createPool && _serverManager.ApplicationPools[applicationPoolName] == null)
                {
                    _serverManager.ApplicationPools.Add(applicationPoolName);
                }
                application.ApplicationPoolName = applicationPoolName;
            }
        }

        /// <summary>
        /// Determines whether the site definition contains the specified port
        /// </summary>
        /// <returns>true if the port was found, false otherwise</returns>
        public bool HasPort(int port)
        {
            // Only IP/port/host bindings count, so a site that has nothing but non-HTTP bindings
            // never matches even if the port numbers agree.
            return _site.Bindings.Any(b => b.IsIPPortHostBinding && (b.EndPoint.Port == port));
        }

        /// <summary>
        /// Gets a list of all web applications defined in the site definition
        /// </summary>
        public List<IIisWebApplication> GetWebApplications()
        {
            List<IIisWebApplication> webApplications = new List<IIisWebApplication>();

            foreach (Application application in _site.Applications)
            {
                webApplications.Add(new Iis7WebApplication(application));
            }
            return webApplications;
        }

        /// <summary>
        /// Determines whether the IIS server has the specified static content mime type registered.
        /// </summary>
        /// <param name="extension">The extension.</param>
        public bool HasMimeType(string extension)
        {
            ConfigurationElement staticContent = _site.GetWebConfiguration().GetSection("system.webServer/staticContent");
            ConfigurationElementCollection staticContentCollection = staticContent.GetCollection();

            // The match is ordinal and case-sensitive, so ".PDF" does not find a mapping
            // registered as ".pdf"; the extension has to be passed with its leading dot in the
            // form IIS stores it.
            return staticContentCollection.Any(m => m.Attributes["fileExtension"].Value.Equals(extension));
        }

        /// <summary>
        /// Registers the unregistered static content mime type
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <param name="mimeType">Type of the mime.</param>
        public void RegisterMimeType(string extension, string mimeType)
        {
            ConfigurationElement staticContent = _site.GetWebConfiguration().GetSection("system.webServer/staticContent");
            ConfigurationElementCollection staticContentCollection = staticContent.GetCollection();

            // The new element is created and added through a second GetCollection() call on the
            // collection, not on the staticContent section itself.
            ConfigurationElement element = staticContentCollection.GetCollection().CreateElement("mimeMap");
            element.SetAttributeValue("fileExtension", extension);
            element.SetAttributeValue("mimeType", mimeType);

            // The mapping is only added to the in-memory configuration; it reaches web.config once
            // the ServerManager's changes are committed.
            staticContentCollection.GetCollection().Add(element);
        }

        #endregion
    }
}
