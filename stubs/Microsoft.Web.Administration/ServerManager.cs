// Stand-in for Microsoft.Web.Administration (IIS 7+ administration), which no registry serves. There
// is no IIS here, so the server's sites, applications, application pools and configuration are kept
// in memory, starting empty: what callers add they can list and read back. Written for this project
// from the calls its code makes; it is not the vendor's code.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Web.Administration
{
    public class ServerManager
    {
        public ServerManager()
        {
            Sites = new SiteCollection();
            ApplicationPools = new ApplicationPoolCollection();
        }

        public SiteCollection Sites { get; private set; }

        public ApplicationPoolCollection ApplicationPools { get; private set; }

        // Everything is kept in memory, so there is nothing further to write.
        public void CommitChanges()
        {
        }
    }

    public class ApplicationPoolCollection : IEnumerable<ApplicationPool>
    {
        private readonly List<ApplicationPool> _pools = new List<ApplicationPool>();

        internal ApplicationPoolCollection()
        {
        }

        /// <summary>The pool with the name, or null when there is none.</summary>
        public ApplicationPool this[string name]
        {
            get { return _pools.Find(p => p.Name == name); }
        }

        public ApplicationPool Add(string name)
        {
            var pool = new ApplicationPool(name);
            _pools.Add(pool);
            return pool;
        }

        public IEnumerator<ApplicationPool> GetEnumerator()
        {
            return _pools.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ApplicationPool
    {
        internal ApplicationPool(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
