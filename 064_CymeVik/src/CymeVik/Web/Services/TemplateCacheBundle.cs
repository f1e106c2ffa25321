/*
 * Defines a System.Web.Optimization bundle that stores a base cache path and module name. It
 * installs a bundle-level template cache transform and a builder that adds a per-file transform
 * built from this bundle.
 */
using System.Web.Optimization;

namespace CymeVik.Web.Services
{
    public class TemplateCacheBundle : Bundle
    {
        public string BaseCachePath { get; private set; }
        public string ModuleName { get; private set; }

        public TemplateCacheBundle(string virtualPath, string baseCachePath, string moduleName)
            : base(virtualPath)
        {
            BaseCachePath = baseCachePath;
            this.Transforms.Add(new TemplateCacheBundleTransform());

            // The builder casts the bundle it is handed back to this type, so it depends on this
            // pairing.
            this.Builder = new TemplateCacheBundleBuilder();

            ModuleName = moduleName;
        }
    }
}
