// Stand-in for Microsoft.Web.Administration (IIS 7+ administration): web sites with their bindings,
// applications and virtual directories, kept in memory. Written for this project from the calls its
// code makes; it is not the vendor's code.
using System.Collections;
using System.Collections.Generic;
using System.Net;

namespace Microsoft.Web.Administration
{
    public class SiteCollection : IEnumerable<Site>
    {
        private readonly List<Site> _sites = new List<Site>();

        internal SiteCollection()
        {
        }

        /// <summary>
        /// Adds a site with the next free id, an HTTP binding on the port for every address, and a root
        /// application at "/" over the physical path.
        /// </summary>
        public Site Add(string name, string physicalPath, int port)
        {
            var site = new Site(_sites.Count + 1, name);
            site.Bindings.Add(new Binding(new IPEndPoint(IPAddress.Any, port)));
            site.Applications.Add("/", physicalPath);
            _sites.Add(site);
            return site;
        }

        public IEnumerator<Site> GetEnumerator()
        {
            return _sites.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Site
    {
        private readonly Configuration _webConfiguration = new Configuration();

        internal Site(long id, string name)
        {
            Id = id;
            Name = name;
            Bindings = new List<Binding>();
            Applications = new ApplicationCollection();
        }

        public long Id { get; private set; }

        public string Name { get; private set; }

        public IList<Binding> Bindings { get; private set; }

        public ApplicationCollection Applications { get; private set; }

        /// <summary>The site's own configuration; sections read from it keep what was added to them.</summary>
        public Configuration GetWebConfiguration()
        {
            return _webConfiguration;
        }
    }

    /// <summary>An HTTP binding: an address and port, with any host name.</summary>
    public class Binding
    {
        internal Binding(IPEndPoint endPoint)
        {
            EndPoint = endPoint;
        }

        public IPEndPoint EndPoint { get; private set; }

        public bool IsIPPortHostBinding
        {
            get { return true; }
        }
    }

    public class ApplicationCollection : IEnumerable<Application>
    {
        private readonly List<Application> _applications = new List<Application>();

        internal ApplicationCollection()
        {
        }

        /// <summary>Adds an application at the path, with a root virtual directory over the physical path.</summary>
        public Application Add(string path, string physicalPath)
        {
            var application = new Application(path);
            application.VirtualDirectories.Add(new VirtualDirectory(physicalPath));
            _applications.Add(application);
            return application;
        }

        public IEnumerator<Application> GetEnumerator()
        {
            return _applications.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Application
    {
        internal Application(string path)
        {
            Path = path;
            VirtualDirectories = new List<VirtualDirectory>();
        }

        public string Path { get; private set; }

        public string ApplicationPoolName { get; set; }

        public IList<VirtualDirectory> VirtualDirectories { get; private set; }
    }

    public class VirtualDirectory
    {
        internal VirtualDirectory(string physicalPath)
        {
            PhysicalPath = physicalPath;
        }

        public string PhysicalPath { get; private set; }
    }
}
