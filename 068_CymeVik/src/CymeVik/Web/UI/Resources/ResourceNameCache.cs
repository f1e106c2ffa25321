/*
 * Caches, per ResourceType, the read-only list of entry names from that type's .resx file. Each
 * file is read only once per type, looked for first in App_Data and then in App_GlobalResources.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Web;
using System.Xml;

using CymeVik.Common.Core.Applications;

namespace CymeVik.Web.UI.Resources
{
    public static class ResourceNameCache
    {
        private static readonly IDictionary<ResourceType, IList<string>> _cache = new Dictionary<ResourceType, IList<string>>();

        public static IList<string> GetResourceNameList(ResourceType type)
        {
            IList<string> resourceNames;

            if (!_cache.TryGetValue(type, out resourceNames))
            {
                lock (_cache)
                {
                    // Checked again inside the lock so that two requests that both missed do not
                    // both call Add, which throws on a duplicate key.
                    if (!_cache.TryGetValue(type, out resourceNames))
                    {
                        resourceNames = GetResourceNames(type);
                        // Wrapped read-only so that callers cannot change the shared cached list.
                        resourceNames = new ReadOnlyCollection<string>(resourceNames);
                        _cache.Add(type, resourceNames);
                    }
                }
            }

            return resourceNames;
        }

        private static IList<string> GetResourceNames(ResourceType type)
        {
            XmlDocument doc = GetXmlDocument(type);

            // Each /root/data element is one resource entry, and its name attribute becomes one
            // list item.
            XmlNodeList nodeList = doc.SelectNodes("/root/data");

            IList<string> names = new List<string>();

            foreach (XmlElement element in nodeList)
            {
                names.Add(element.GetAttribute("name"));
            }

            return names;
        }

        private static XmlDocument GetXmlDocument(ResourceType type)
        {
            XmlDocument doc = new XmlDocument();
            // A null XmlResolver stops the loader from fetching any external resources referenced
            // by the file.
            doc.XmlResolver = null;

            string path = Path.Combine(HttpContext.Current.Request.PhysicalApplicationPath, "App_Data/" + ResourceUtils.GetResourceClass(type) + ".resx");

            // App_Data takes priority; App_GlobalResources is used only when no file of that name
            // exists in App_Data.
            if (!File.Exists(path))
            {
                path = Path.Combine(HttpContext.Current.Request.PhysicalApplicationPath, "App_GlobalResources/" + ResourceUtils.GetResourceClass(type) + ".resx");
            }

            doc.Load(path);
            return doc;
        }
    }
}
