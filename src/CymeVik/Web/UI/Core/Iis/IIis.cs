/*
 * Abstracts IIS administration: it reports the server version, creates a web site bound to a port,
 * and lists application pools and web sites.
 */
using System.Collections.Generic;

namespace CymeVik.Web.UI.Core.Iis
{
    /// <summary>
    /// IIS management
    /// </summary>
    public interface IIis
    {
        string Version { get; }

        void CreateWebSite(string name, string physicalPath, int port);

        List<IIisApplicationPool> GetApplicationPools();

        List<IIisWebSite> GetWebSites();
    }
}
