/*
 * Wraps one IIS site from Microsoft.Web.Administration around a shared ServerManager. It reports
 * the site's id and name, adds applications and application pools, checks port bindings, lists
 * applications and reads or adds static-content MIME mappings. Changes are made only to the
 * ServerManager's in-memory configuration, and nothing here calls CommitChanges. They take effect
 * only after CommitChanges is called on that shared ServerManager.
 */
using System;
using System.Collections.Generic;
using Microsoft.Web.Administration;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.RuleExecution;
using System.Linq;

namespace CymeVik.Web.UI.Core.Iis.Impl
{
    public class Iis7WebSite : IIisWebSite
    {
        /// <summary>
        /// The pool collection lives on the server rather than the site, so the manager is needed
        /// to create pools.
        /// </summary>
        private readonly ServerManager _serverManager;
        private readonly Microsoft.Web.Administration.Site _site;

        public string Id
        {
            get { return _site.Id.ToString(); }
        }

        public string Name
        {
            get { return _site.Name; }
        }

        public Iis7WebSite(ServerManager serverManager, Microsoft.Web.Administration.Site site)
        {
            _serverManager = serverManager;
            _site = site;
        }

        /// <summary>
        /// The application is assigned to the named pool, which is created first when createPool
        /// is set and the pool does not exist yet.
        /// </summary>
        public void CreateApplication(string path, string physicalPath, string applicationPoolName, bool createPool)
        {
            var application = _site.Applications.Add(path, physicalPath);
            // An empty pool name leaves the application's pool attribute unset and skips pool
            // creation.
            if (!string.IsNullOrEmpty(applicationPoolName))
            {
                if (createPool && _serverManager.ApplicationPools[applicationPoolName] == null)
                {
                    _serverManager.ApplicationPools.Add(applicationPoolName);
                }
                application.ApplicationPoolName = applicationPoolName;
            }
        }

        public bool HasPort(int port)
        {
            // Only IP/port/host bindings are checked, so bindings of other kinds never match a
            // port.
            return _site.Bindings.Any(b => b.IsIPPortHostBinding && b.EndPoint.Port == port);
        }

        public List<IIisWebApplication> GetWebApplications()
        {
            var webApps = new List<IIisWebApplication>();

            foreach (var webApp in _site.Applications)
            {
                webApps.Add(new Iis7WebApplication(webApp));
            }
            return webApps;
        }

        public bool HasMimeType(string extension)
        {
            // Reads the site-level web configuration, not the server-wide one.
            var mimeSection = _site.GetWebConfiguration().GetSection("system.webServer/staticContent");
            var mimeCollection = mimeSection.GetCollection();
            // Equals on the attribute value is case-sensitive, so ".PDF" does not match ".pdf".
            return mimeCollection.Any(m => m.Attributes["fileExtension"].Value.Equals(extension));
        }

        public void RegisterMimeType(string extension, string mimeType)
        {
            var mimeSection = _site.GetWebConfiguration().GetSection("system.webServer/staticContent");
            var mimeCollection = mimeSection.GetCollection();

            // No duplicate check is made here; HasMimeType is the matching test to run first.
            var newElement = mimeCollection.GetCollection().CreateElement("mimeMap");
            newElement.SetAttributeValue("fileExtension", extension);
            newElement.SetAttributeValue("mimeType", mimeType);
            mimeCollection.GetCollection().Add(newElement);
        }
    }
}
