/*
 * Holds a web application's id, path and physical folder, all set once by the constructor.
 * Iis6WebSite.GetWebApplications builds these from virtual directory entries.
 */
using System.Web;

namespace CymeVik.Web.UI.Core.Iis.Impl
{
    public class Iis6WebApplication : IIisWebApplication
    {
        public string Id { get; private set; }
        public string Path { get; private set; }
        public string PhysicalPath { get; private set; }
        
        public Iis6WebApplication(string id, string path, string physicalPath)
        {
            Id = id;
            Path = path;
            PhysicalPath = physicalPath;
        }
    }
}
