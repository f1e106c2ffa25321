/*
 * Adapts an IIS Application to the project's web application interface, reading values live from
 * it.
 */
using Microsoft.Web.Administration;

namespace CymeVik.Web.UI.Core.Iis.Impl
{
    public class Iis7WebApplication : IIisWebApplication
    {
        private Application _application;

        public Iis7WebApplication(Application application)
        {
            _application = application;
        }

        public string Path {
            get { return _application.Path; }
        }

        public string PhysicalPath {
            // Reports the physical path of the application's first virtual directory only.
            get { return _application.VirtualDirectories[0].PhysicalPath; }
        }
    }
}
