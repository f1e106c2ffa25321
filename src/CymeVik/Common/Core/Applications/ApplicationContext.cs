using System;
using System.Web;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Applications
{
    /// <summary>
    /// Process-wide registry of the providers and settings the web application plugs in at startup.
    /// Each Register method replaces the previous value for the whole AppDomain.
    /// </summary>
    public static class ApplicationContext
    {
        private static IConfigurationStatus _configurationStatus;

        /// <summary>
        /// Gets the application start time.
        /// </summary>
        public static DateTime ApplicationStartTime { get { return _applicationStartTime; } }
        /// <summary>
        /// Set once when the type is first initialised, not when the first request arrives.
        /// </summary>
        private static readonly DateTime _applicationStartTime = DateTime.Now;

        /// <summary>
        /// Gets whether the first web request has been made.
        /// </summary>
        public static bool HasFirstRequestBeenMade { get; set; }

        /// <summary>
        /// Gets the URL to use for all help links.
        /// </summary>
        public static HelpUrlMap HelpUrlMap
        {
            get { return _helpUrlMap; }
        }
        /// <summary>
        /// Stays null until RegisterHelpUrlMap is called.
        /// </summary>
        private static HelpUrlMap _helpUrlMap;

        public static string HostIpUrl
        {
            get { return _hostIpUrl; }
        }
        /// <summary>
        /// Stays null until InitializeFromRequest runs.
        /// </summary>
        private static string _hostIpUrl;

        /// <summary>
        /// Unloads the ASP.NET AppDomain, which discards every registration held here; the next
        /// request starts a fresh domain.
        /// </summary>
        public static void RestartApplication()
        {
            HttpRuntime.UnloadAppDomain();
        }

        /// <summary>
        /// Gets an interface to access resources stored within the CymeVik application (UI strings, alerts, images, etc.)
        /// The CymeVik application will register its own resource provider.
        /// </summary>
        public static IResourceProvider ResourceProvider { get { return ResourceContext.ResourceProvider; } }

        /// <summary>
        /// Gets an interface to access user-placed CymeVik application database settings. 
        /// For example, current show SAE indicator, current language, and current timeout. 
        /// The CymeVik application will register its own settings.
        /// </summary>
        public static ICymeVikDbSettings CymeVikDbSettings { get { return _cymeVikDbSettings; } }
        private static ICymeVikDbSettings _cymeVikDbSettings = new DefaultCymeVikDbSettings();

        /// <summary>
        /// Gets an interface to access system-admin-placed CymeVik settings - stuff typically placed in the web.config. For example, use localhost auto login.
        /// The CymeVik application will register its own settings.
        /// </summary>
        public static ICymeVikSettings CymeVikSettings { get { return _cymeVikSettings; } }
        private static ICymeVikSettings _cymeVikSettings = new DefaultCymeVikSettings();

        /// <summary>
        /// Gets an interface to access URLs for the CymeVik application. For example, the system diagnostics URL.
        /// The CymeVik application will register its own URL provider.
        /// </summary>
        public static IUrlProvider UrlProvider { get { return ResourceContext.UrlProvider; } }

        /// <summary>
        /// Gets the configuration state of the database and web.config.
        /// </summary>
        public static IConfigurationStatus ConfigurationStatus
        {
            get { return _configurationStatus; }
        }

        /// <summary>
        /// Until this is called, ConfigurationStatus returns null.
        /// </summary>
        public static void RegisterConfigurationState(IConfigurationStatus configurationStatus)
        {
            _configurationStatus = configurationStatus;
        }

        public static void RegisterHelpUrlMap(HelpUrlMap map)
        {
            _helpUrlMap = map;
        }

        public static void RegisterResourceProvider(IResourceProvider provider)
        {
            ResourceContext.RegisterResourceProvider(provider);
        }

        public static void RegisterCymeVikDbSettings(ICymeVikDbSettings settings)
        {
            _cymeVikDbSettings = settings;
        }

        public static void RegisterCymeVikSettings(ICymeVikSettings settings)
        {
            _cymeVikSettings = settings;
        }

        public static void RegisterUrlProvider(IUrlProvider provider)
        {
            ResourceContext.RegisterUrlProvider(provider);
        }

        /// <summary>
        /// The request argument is not read; the host URL comes from UrlUtils. It also marks that
        /// the first request has been seen.
        /// </summary>
        public static void InitializeFromRequest(HttpRequest request)
        {
            _hostIpUrl = UrlUtils.CreateHostIpAddressUrl();
            HasFirstRequestBeenMade = true;
        }
    }
}
