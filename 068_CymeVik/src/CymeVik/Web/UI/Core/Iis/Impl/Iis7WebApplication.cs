/*
 * Exposes an IIS 7 application's virtual path and its physical folder, reading both live from the
 * wrapped Microsoft.Web.Administration Application.
 */
using Microsoft.Web.Administration;

namespace CymeVik.Web.UI.Core.Iis.Impl
{
    /// <summary>
    /// Defines an IIS web application
    /// </summary>
    public class Iis7WebApplication : IIisWebApplication
    {
        private Microsoft.Web.Administration.Application _application;

        public Iis7WebApplication(Microsoft.Web.Administration.Application application)
        {
            _application = application;
        }

        public string Path { get { return _application.Path; } }

        /// <summary>
        /// Only the first virtual directory is used as the application's physical location.
        /// </summary>
        public string PhysicalPath { get { return _application.VirtualDirectories[0].PhysicalPath; } }
    }
}
