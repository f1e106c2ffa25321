/*
 * Builds bundle content by first attaching a template cache item transform to every file, then
 * delegating to DefaultBundleBuilder to produce the combined output.
 */
using System.Collections.Generic;
using System.Web.Optimization;

namespace CymeVik.Web.Services
{
    public class TemplateCacheBundleBuilder : DefaultBundleBuilder, IBundleBuilder
    {
        /// <summary>
        /// The cast throws InvalidCastException if the bundle is not a TemplateCacheBundle. Each
        /// file's transform gets the current context and that bundle.
        /// </summary>
        string IBundleBuilder.BuildBundleContent(Bundle bundle, BundleContext context, IEnumerable<BundleFile> files)
        {
            foreach (var file in files)
                file.Transforms.Add(new TemplateCacheBundleItemTransform(context, (TemplateCacheBundle)bundle));

            return base.BuildBundleContent(bundle, context, files);
        }
    }
}
