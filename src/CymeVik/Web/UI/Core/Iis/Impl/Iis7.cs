/*
 * Manages sites and application pools through a single ServerManager and returns them as the
 * project's own wrapper types for callers to use.
 */
using System.Collections.Generic;
using Microsoft.Web.Administration;
using ApplicationPool = Microsoft.Web.Administration.ApplicationPool;

namespace CymeVik.Web.UI.Core.Iis.Impl
{
    public class Iis7 : IIis
    {
        /// <summary>
        /// This one ServerManager is shared by every call on this instance and is handed to each
        /// site wrapper.
        /// </summary>
        private readonly ServerManager _serverManager = new ServerManager();

        public string Version
        {
            // Recomputed by detection on every read, not asked of the ServerManager.
            get { return IisUtils.GetIisVersion(); }
        }

        public void CreateWebSite(string name, string physicalPath, int port)
        {
            _serverManager.Sites.Add(name, physicalPath, port);
            // CommitChanges writes the added site to the IIS configuration; without it the
            // addition stays only in memory.
            _serverManager.CommitChanges();
        }

        public IIisApplicationPool CreateApplicationPool(string name)
        {
            // No commit follows, so the new pool stays pending in the shared ServerManager until a
            // later CommitChanges on it.
            return new Iis7ApplicationPool(_serverManager.ApplicationPools.Add(name));
        }

        public List<IIisApplicationPool> GetApplicationPools()
        {
            var applicationPools = new List<IIisApplicationPool>();
            foreach (ApplicationPool applicationPool in _serverManager.ApplicationPools)
                applicationPools.Add(new Iis7ApplicationPool(applicationPool));

            return applicationPools;
        }

        public List<IIisWebSite> GetWebSites()
        {
            var iisWebSites = new List<IIisWebSite>();
            foreach (Site site in _serverManager.Sites)
                iisWebSites.Add(new Iis7WebSite(_serverManager, site));

            return iisWebSites;
        }
    }
}
