/*
 * Manages IIS 7 sites and application pools through one ServerManager shared by every method, and
 * wraps each returned IIS object in the project's own abstractions. Site creation commits to the
 * server at once, while the listings wrap the manager's live collections.
 */
using System;
using System.Collections.Generic;
using CymeVik.Web.UI.Core.Iis;
using Microsoft.Web.Administration;
using ApplicationPool = Microsoft.Web.Administration.ApplicationPool;

namespace CymeVik.Web.UI.Core.Iis.Impl
{
    public class Iis7 : IIis
    {
        private readonly ServerManager _serverManager = new ServerManager();

        /// <summary>
        /// Comes from IisUtils detection, not from ServerManager: versions are probed in order from
        /// 4.0 up to 7.0, the first match wins, and an empty string means none was found.
        /// </summary>
        public string Version
        {
            get { return IisUtils.GetIisVersion(); }
        }

        public void CreateWebSite(string name, string physicalPath, int port)
        {
            _serverManager.Sites.Add(name, physicalPath, port);
            _serverManager.CommitChanges();
        }

        public IIisApplicationPool CreateApplicationPool(string name)
        {
            return new Iis7ApplicationPool(_serverManager.ApplicationPools.Add(name));
        }

        public List<IIisApplicationPool> GetApplicationPools()
        {
            var appPools = new List<IIisApplicationPool>();
            var iisAppPools = _serverManager.ApplicationPools;
            foreach(ApplicationPool iisAppPool in iisAppPools)
            {
                appPools.Add(new Iis7ApplicationPool(iisAppPool));
            }
            return appPools;
        }

        public List<IIisWebSite> GetWebSites()
        {
            var sites = new List<IIisWebSite>();
            var iisSites = _serverManager.Sites;
            foreach (Site iisSite in iisSites)
            {
                // Each site wrapper is given the same shared manager along with its Site.
                sites.Add(new Iis7WebSite(_serverManager, iisSite));
            }
            return sites;
        }
    }
}
