namespace CymeVik.Common.Core.Applications
{

    /// <summary>
    /// Provides static members and methods used to provide page resources
    /// as well as URLs.
    /// </summary>
    public static class ResourceContext
    {
        /// <summary>
        /// Defaults stand in until the web application registers its own providers at startup.
        /// </summary>
        private static IResourceProvider _resourceProvider = new DefaultResourceProvider();
        private static IUrlProvider _urlProvider = new DefaultUrlProvider();

        /// <summary>
        /// Gets the Resource Provider configured to the web application.
        /// </summary>
        public static IResourceProvider ResourceProvider
        {
            get
            {
                return _resourceProvider; 
            }
        }

        /// <summary>
        /// Gets the URL provider configured to the web application.
        /// </summary>
        public static IUrlProvider UrlProvider
        {
            get 
            { 
                return _urlProvider;
            }
        }

        /// <summary>
        /// Replaces the provider for every caller in the process; there is no lock, so register
        /// before requests are served.
        /// </summary>
        public static void RegisterResourceProvider(IResourceProvider provider)
        {
            Loggers.Application.TraceObjectProperties("Registering Resource Provider:\r\n", provider);
            _resourceProvider = provider;
        }

        public static void RegisterUrlProvider(IUrlProvider provider)
        {
            Loggers.Application.TraceObjectProperties("Registering URL Provider:\r\n", provider);
            _urlProvider = provider;
        }
    }
}
