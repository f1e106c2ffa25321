using System;
using System.Collections.Generic;
using System.DirectoryServices;

namespace CymeVik.Web.UI.Core.Iis.Impl
{
    public class Iis6 : IIis
    {
        private const string Server = "localhost";

        public string Version
        {
            get { return IisUtils.GetIisVersion(); }
        }

        public List<IIisApplicationPool> GetApplicationPools()
        {
            var result = new List<IIisApplicationPool>();
            using (var site = new DirectoryEntry(string.Format("IIS://{0}/w3svc/AppPools", Server)))
            {
                foreach (DirectoryEntry child in site.Children)
                {
                    if (child.SchemaClassName == "IIsApplicationPool")
                    {
                        Iis6ApplicationPool pool = new Iis6ApplicationPool();
                        pool.Name = child.Name;
                        result.Add(pool);
                    }
                }
            }

            return result;
        }

        public List<IIisWebSite> GetWebSites()
        {
            var result = new List<IIisWebSite>();
            using (var site = new DirectoryEntry(string.Format("IIS://{0}/w3svc", Server)))
            {
                foreach (DirectoryEntry child in site.Children)
                {
                    if (child.SchemaClassName == "IIsWebServer")
                    {
                        var web = new Iis6WebSite(Server);
                        // The child entry name becomes Id, which the site later uses to build its
                        // metabase paths. ServerComment supplies Name; if that value is missing,
                        // Value is null and ToString throws.
                        web.Id = child.Name;
                        web.Name = child.Properties["ServerComment"].Value.ToString();
                        result.Add(web);
                    }
                }
            }

            return result;
        }
    }
}
