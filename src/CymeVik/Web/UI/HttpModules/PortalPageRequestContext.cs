/*
 * Works out which portal and portal page one request addresses, and how to rewrite the request.
 * The constructor strips the application path and runs Process. Process gives up for an invalid
 * configuration, the configured host, known dynamic handlers and real files. It then tries the
 * host name, a subdomain code and a "/p/{code}/" prefix, and resolves the page with index and
 * error-page fallbacks. Create decides whether a context is built, Current keeps it in the
 * request's HttpContext items, and GetRewriteContext turns it into a target path and query.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using CymeVik.Business.Config;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using ApplicationContext = CymeVik.Business.Config.ApplicationContext;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;
using System.IO;

namespace CymeVik.Web.UI.HttpModules
{
    public class PortalPageRequestContext
    {
        #region Constants.

        /// <summary>
        /// The placeholder takes "Page" or the PortalAction name, giving targets such as
        /// "~/app/CustomPortal/Page".
        /// </summary>
        internal const string PortalUrlTemplate = "~/app/CustomPortal/{0}";
        public const string KeyName = "CymeVikRequestContext";

        #endregion

        #region Annotations
        private static readonly global::NLog.Logger Logger = global::NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Paths relative to the application root, without a leading slash, that are never treated
        /// as portal pages. ShouldAbortUrlRewriting compares them by exact, case-sensitive match.
        /// </summary>
        private static readonly HashSet<string> DynamicCymeVikPages = new HashSet<string>{
            "app/VariablePanel/ProjectSubjectExpressionScript",
            "app/VariablePanel/ProjectSubjectVariableExpressionScript",
            "app/VariablePanel/VariableGroupScript",
            "VariableGroups/ScriptConsolidationHandler.axd",
            "WebResource.axd"
        };
        #endregion

        #region Properties.

        /// <summary>
        /// Used to keep track of the instance context.
        /// </summary>
        public static PortalPageRequestContext Current
        {
            // Returns null outside a request or before a context has been stored for it. The value
            // lives in HttpContext.Items, so each request has its own.
            get
            {
                var context = HttpContext.Current;
                if (context == null || ! context.Items.Contains(KeyName))
                {
                    return null;
                }

                return (PortalPageRequestContext) context.Items[KeyName];
            }
            set
            {
                // Needs a current HttpContext. Storing null is allowed, and later reads then
                // return null.
                HttpContext.Current.Items[KeyName] = value;
            }
        }


        public string ApplicationPath { get; private set; }

        public string Domain { get; private set; }

        public string FilePath { get; private set; }

        /// <summary>
        /// True when the page path begins with "api/", for example "api/forms/save". PagePath
        /// starts as an empty string, so this is false when Process stops early.
        /// </summary>
        public bool IsApiCall
        {
            get { return PagePath.StartsWith("api/"); }
        }

        /// <summary>
        /// A request can be rewritten when a page was resolved, when it only refreshes the session
        /// time, or when it targets the API. The last two never look up a page.
        /// </summary>
        public bool IsPortalRequestValid
        {
            get
            {
                return Page != null || PortalAction == PortalAction.UpdateSessionTime || IsApiCall;
            }
        }

        public PortalPage Page { get; set; }

        public string PagePath { get; private set; }

        public string PhysicalApplicationPath { get; private set; }

        public Portal Portal { get; set; }

        public PortalAction PortalAction { get; private set; }

        public string SubDomain { get; private set; }

        /// <summary>
        /// How the portal was determined.
        /// </summary>
        internal PortalUrlType MatchMethod { get; private set; }

        internal string PortalFilePath { get; private set; }

        public string Error { get; set; }

        private bool _IgnoreInvalidConfiguration;

        public bool IgnoreInvalidConfiguration
        {
            get { return _IgnoreInvalidConfiguration; }
            set { _IgnoreInvalidConfiguration = value; }
        }

        #endregion

        #region Constructors.

        internal PortalPageRequestContext(string physicalApplicationPath
                                        , string applicationPath
                                        , string filePath
                                        , string hostName
                                        , string portalAction
                                        , string rootDomain = null
                                        , bool ignoreInvalidConfiguration = false)
        {
            // Set before Process, so IsApiCall and these string properties are non-null even if
            // Process returns early.
            Domain = "";
            PagePath = "";
            SubDomain = "";
            // Must be assigned before Process, because ShouldAbortUrlRewriting reads it to decide
            // whether an invalid configuration stops the rewrite.
            IgnoreInvalidConfiguration = ignoreInvalidConfiguration;
            PhysicalApplicationPath = physicalApplicationPath;
            ApplicationPath = applicationPath;
            FilePath = filePath;

            //This should strip out the application directory if it exists.
            PortalFilePath = filePath.Substring(ApplicationPath.Length);

            //Path notation requires to start with a slash.
            if (!PortalFilePath.StartsWith("/"))
            {
                // Example: an application path of "/" and a file path of "/p/acme/home" leave
                // "p/acme/home", which becomes "/p/acme/home". With "/cv" and "/cv/p/acme/home"
                // the slash is already present.
                PortalFilePath = "/" + PortalFilePath;
            }

            // Process fills Portal, MatchMethod, PortalAction, PagePath, Page and Error.
            Process(hostName, portalAction, rootDomain);
        }


        /// <summary>
        /// Builds a context from an already known portal and page, with no lookups. The path
        /// properties stay null and MatchMethod keeps its default value.
        /// </summary>
        internal PortalPageRequestContext(Portal portal, PortalPage page, PortalAction portalAction)
        {
            Portal = portal;
            Page = page;
            PagePath = page.Path;
            PortalAction = portalAction;
        }

        #endregion

        #region Methods.

        /// <summary>
        /// Returns null when the database is not Ready or the configuration is invalid, unless
        /// ignoreInvalidConfiguration is set. That flag skips those checks and the access-time
        /// updates, and is also stored on the context for ShouldAbortUrlRewriting. The portal host
        /// name from the database settings becomes the root domain for subdomain matching.
        /// </summary>
        public static PortalPageRequestContext Create(IConfigurationStatus configurationStatus,
                                                      string physicalApplicationPath,
                                                      string applicationPath,
                                                      string filePath,
                                                      string hostName,
                                                      string portalAction,
                                                      bool ignoreInvalidConfiguration = false)
        {
            CymeVikDbSettings settings = ApplicationContext.CymeVikDbSettings;
            if (ignoreInvalidConfiguration)
            {
                return new PortalPageRequestContext(physicalApplicationPath, applicationPath, filePath, hostName, portalAction, settings.PortalHostName, true);
            }

            if (configurationStatus.DatabaseConfigurationStatus.Status == DatabaseStatus.Ready && configurationStatus.IsValid)
            {
                // Each kind of host refreshes its own last-access time. Both checks ignore case,
                // and the portal check is a suffix match, so any host ending in the portal host
                // name counts.
                if (hostName.Equals(settings.HostName, StringComparison.OrdinalIgnoreCase))
                {
                    configurationStatus.UpdateLastHostNameUrlAccessTime();
                }

                if (settings.PortalHostName != null && hostName.EndsWith(settings.PortalHostName, StringComparison.OrdinalIgnoreCase))
                {
                    configurationStatus.UpdateLastPortalSubdomainAccessTime();
                }

                return new PortalPageRequestContext(physicalApplicationPath, applicationPath, filePath, hostName, portalAction, ApplicationContext.CymeVikDbSettings.PortalHostName, false);
            }
            return null;
        }

        public string CreateUrl()
        {
            // just use the internal logic states.  In the case of the PageController, the Request.Url works,
            // but in API calls the portal must go through the mutation of the context because the PagePath
            // does not reflect the filepath
            return
                PortalPageFunctionExecuter.CreateUrl(ApplicationPath, Portal,
                    PagePath, MatchMethod, "", false);
        }

        /// <summary>
        /// Returns null when IsPortalRequestValid is false. For API calls the page path itself is
        /// the target and the query is kept. Otherwise the target is the portal handler for the
        /// action. The portal id, page path, match method and any error are appended when not
        /// already present.
        /// </summary>
        public RewriteContext GetRewriteContext(string queryString)
        {
            if (! IsPortalRequestValid)
            {
                return null;
            }

            string qs = queryString;
            if (IsApiCall)
            {
                return new RewriteContext("~/" + PagePath, "", qs);
            }

            // Example: a query of "x=1" for portal 5, with page "home" matched by subdomain,
            // becomes "x=1&portalId=5&pagePath=home&urlMatchMethod=SubDomain". An empty query
            // gives a string that begins with "&".
            if (qs.IndexOf("&portalId=", StringComparison.Ordinal) == -1 && !qs.StartsWith("portalId="))
            {
                qs += "&portalId=" + Portal.PortalId;
            }

            if (qs.IndexOf("&pagePath=", StringComparison.Ordinal) == -1)
            {
                qs += "&pagePath=" + PagePath;
            }

            // Only this check ignores case. The portalId check also accepts the parameter at the
            // very start of the query, while the pagePath check looks only after an ampersand.
            if (qs.IndexOf("&urlMatchMethod=", 0, StringComparison.OrdinalIgnoreCase) == -1)
            {
                qs += "&urlMatchMethod=" + MatchMethod;
            }
            if (!string.IsNullOrEmpty(Error))
            {
                qs += "&error=" + Error;
            }
            // None maps to "~/app/CustomPortal/Page", and any other action uses its name, for
            // example "~/app/CustomPortal/UnlockAccount".
            return new RewriteContext(PortalAction == PortalAction.None
                                          ? string.Format(PortalUrlTemplate, "Page")
                                          : string.Format(PortalUrlTemplate, PortalAction),
                                      "",
                                      qs);
        }

        #region Step methods.

        /// <summary>
        /// Handles URLs of the form "/p/{code}/...". Example: "/p/acme/home/about" gives the code
        /// "acme", and if that portal exists, PortalFilePath becomes "home/about". "/p/acme" alone
        /// leaves an empty path. When no portal has the code, PortalFilePath keeps the shortened
        /// "acme/home/about".
        /// </summary>
        private void GetByFilePath()
        {
            if (PortalFilePath.StartsWith("/p/"))
            {
                var portalService = ServiceLocator<IPortalServices>.Instance;
                PortalFilePath = PortalFilePath.Substring("/p/".Length);

                int pos = PortalFilePath.IndexOf("/", StringComparison.InvariantCulture);
                // With no further slash, the whole remainder is the code.
                pos = (pos == -1) ? PortalFilePath.Length : pos;
                string portalKey = PortalFilePath.Substring(0, pos);

                Portal = portalService.GetByCode(portalKey);
                if (Portal != null)
                {
                    // The extra one skips the slash that follows the code.
                    int stripLength = portalKey.Length + 1;
                    PortalFilePath = (stripLength < PortalFilePath.Length) ? PortalFilePath.Substring(stripLength) : "";
                    MatchMethod = PortalUrlType.FilePath;
                }
            }
        }

        /// <summary>
        /// Looks the portal up by the full host name, and a hit records HostName as the match
        /// method.
        /// </summary>
        private void GetByHostName(string hostName)
        {
            var portalService = ServiceLocator<IPortalServices>.Instance;

            //Attempt to match based on hostname.
            PortalPageRequestContext.Logger.Trace("Attempting to match the portal based on hostname: {0}", hostName);
            Portal = portalService.GetByFqdn(hostName);
            if (Portal != null)
            {
                PortalPageRequestContext.Logger.Debug("Found portal for hostname: {0}", hostName);
                MatchMethod = PortalUrlType.HostName;
            }
        }

        /// <summary>
        /// Extracts a portal code from the host name and looks the portal up by that code. An empty
        /// code, which is what a failed match yields, skips the lookup.
        /// </summary>
        private void GetBySubdomain(string hostName, string rootDomain)
        {
            Match m = GetCodeMatchRegex(hostName, rootDomain);
            var key = m.Groups["code"].Value;

            PortalPageRequestContext.Logger.Trace("Attempting to match subdomain by code: {0}", key);
            if (! string.IsNullOrEmpty(key))
            {
                var portalService = ServiceLocator<IPortalServices>.Instance;
                Portal = portalService.GetByCode(key);
                if (Portal != null)
                {
                    PortalPageRequestContext.Logger.Debug("Found portal by subdomain for code: {0}", key);
                    MatchMethod = PortalUrlType.SubDomain;
                }
            }
        }

        /// <summary>
        /// Without a root domain, the code is everything before the first dot, so
        /// "acme.portal.test" gives "acme". With one, the greedy group takes everything before the
        /// last dot that precedes the root domain text, so "a.b.portal.test" with root
        /// "portal.test" gives "a.b".
        /// </summary>
        private static Match GetCodeMatchRegex(string hostName, string rootDomain)
        {
            Match m;
            if (string.IsNullOrEmpty(rootDomain))
            {
                PortalPageRequestContext.Logger.Trace("PortalHostName is not set, just attempting to use the sub-domain.");
                m = Regex.Match(hostName, @"(?<code>.*?)[.].*", RegexOptions.IgnoreCase);
            }
            else
            {
                m = Regex.Match(hostName, @"(?<code>.*)[.]" + rootDomain, RegexOptions.IgnoreCase);
            }

            return m;
        }

        /// <summary>
        /// Tries the exact page path, then that path's "index" page, then the portal's error page,
        /// which also sets Error. Example: "about" falls back to "about/index" and an empty path to
        /// "index". PagePath changes only when the index page is found.
        /// </summary>
        private void GetPage()
        {
            var pageService = ServiceLocator<IPortalPageServices>.Instance;

            Page = pageService.GetByPath(Portal.PortalId, PagePath, true);

            if (Page == null)
            {
                string indexPagePath = PagePath ?? "";
                if (indexPagePath.Length > 0)
                {
                    indexPagePath += "/";
                }
                indexPagePath += "index";
                PortalPageRequestContext.Logger.Trace("Attempting to lookup 'index' page by path: {0}", PagePath);
                Page = pageService.GetByPath(Portal.PortalId, indexPagePath, true);

                PagePath = (Page == null) ? PagePath : indexPagePath;
            }

            if (Page == null)
            {
                PortalPageRequestContext.Logger.Debug("Portal page was not found, aborting URL Rewriting.  Portal: {0}, Page: {1}", Portal.Name, PagePath);
                Error = "Page not found: " + PagePath;
                // If the portal has no error page either, Page stays null and IsPortalRequestValid
                // later fails unless the action or API route applies.
                Page = pageService.Get(Portal.PortalId, PortalPageType.Error, true, true);

                if (Page == null)
                {
                    CymeVik.Common.Core.Loggers.Application.Error("There is no error page defined in portal({0}) for request: {1}",
                                                 Portal.Name,
                                                 FilePath);
                }
            }

            // Pages of the UnlockAccount and VerifyEmail types replace the action from the
            // request, which changes the rewrite target in GetRewriteContext.
            if (Page != null)
            {
                if (Page?.PageType == PortalPageType.UnlockAccount)
                {
                    PortalPageRequestContext.Logger.Trace("UnlockAccount page found, setting PortalAction to UnlockAccount.");
                    PortalAction = PortalAction.UnlockAccount;
                }
                else if (Page?.PageType == PortalPageType.VerifyEmail)
                {
                    PortalPageRequestContext.Logger.Trace("VerifyEmail page found, setting PortalAction to VerifyEmail.");
                    PortalAction = PortalAction.VerifyEmail;
                }
                PortalPageRequestContext.Logger.Trace("Page found. Portal: {0}, Page: {1}", Portal.Name, PagePath);
            }
        }

        /// <summary>
        /// Runs the lookups in a fixed order and stops at the first that finds a portal: host name,
        /// subdomain code, then "/p/" path. The page path is derived from PortalFilePath only after
        /// a portal is known, so for "/p/" URLs it is the part after the code. Session-time updates
        /// and API calls skip the page lookup. Timing is logged only when a portal was found.
        /// </summary>
        private void Process(string hostName, string portalAction, string rootDomain = null)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();
            PortalPageRequestContext.Logger.Trace("Attempting to determine portal and page for URL: {0}", FilePath);

            //Internal files should not attempt to be rewritten.
            if (ShouldAbortUrlRewriting(hostName))
            {
                return;
            }

            //We do not want to check against the root domain since no portal will ever be called the same as the root domain.  This will save us one query call to the db.
            if (!string.Equals(hostName, rootDomain, StringComparison.OrdinalIgnoreCase))
            {
                GetByHostName(hostName);
                if (Portal == null)
                {
                    PortalPageRequestContext.Logger.Debug("No portal found using hostname: {0}", hostName);
                    GetBySubdomain(hostName, rootDomain);
                }
            }

            if (Portal == null)
            {
                PortalPageRequestContext.Logger.Debug("No portal found by subdomain");
                GetByFilePath();
            }

            if (Portal == null)
            {
                PortalPageRequestContext.Logger.Debug("No portal found by file path: {0}", PortalFilePath);
                // Only the logging depends on this code comparison, and the method returns either
                // way.
                if(GetCodeMatchRegex(hostName, rootDomain).Groups["code"].Value != "test")
                {
                    PortalPageRequestContext.Logger.Debug("No portal was found, aborting URL Rewriting for request: {0}{1}",
                                             hostName,
                                             FilePath);
                }
                
                return;
            }

            // The request's portalAction text is converted to the enum, with None passed as the
            // fallback value.
            PortalAction = CymeVik.Common.Core.TypeConvert.ChangeType(portalAction, PortalAction.None);
            // Example: "/home/about/" becomes "home/about". Only one slash is removed at each end.
            PagePath = RemoveSlashesFromFrontAndBack(PortalFilePath);

            if (PortalAction != PortalAction.UpdateSessionTime && !IsApiCall)
            {
                GetPage();
            }

            ReportTime(stopWatch);
        }

        private static string RemoveSlashesFromFrontAndBack(string pagePath)
        {
            var path = pagePath;
            if (path.StartsWith("/"))
            {
                path = path.Substring(1);
            }

            if (path.EndsWith("/"))
            {
                path = path.Substring(0, path.Length - 1);
            }

            return path;
        }

        private static void ReportTime(Stopwatch stopwatch)
        {
            stopwatch.Stop();

            PortalPageRequestContext.Logger.Trace("URL Rewriting took {0}ms.", stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Returns true for an invalid configuration unless IgnoreInvalidConfiguration is set. It
        /// also returns true for the configured host name unless the path starts with "p/" or
        /// "sp/", for the listed dynamic pages, and for any path naming an existing file under the
        /// physical application path.
        /// </summary>
        private bool ShouldAbortUrlRewriting(String hostName)
        {
            if (!IgnoreInvalidConfiguration && ApplicationContext.ConfigurationStatus != null && !ApplicationContext.ConfigurationStatus.IsValid)
            {
                PortalPageRequestContext.Logger.Debug("Invalid configuration({0}), aborting URL Rewriting.", ApplicationContext.ConfigurationStatus.Errors);
                return true;
            }
            // Strips the application path and one leading slash, so "/cv/WebResource.axd" under
            // "/cv" gives "WebResource.axd".
            var currentFileName = FilePath.Substring(ApplicationPath.Length);
            
            if (currentFileName.StartsWith("/"))
                currentFileName = currentFileName.Substring(1);
            
            if (string.Equals(hostName, ApplicationContext.CymeVikDbSettings.HostName, StringComparison.OrdinalIgnoreCase)
                && !currentFileName.StartsWith("p/") && !currentFileName.StartsWith("sp/"))
            {
                return true;
            }

            if (DynamicCymeVikPages.Contains(currentFileName))
            {
                return true;
            }
            string fileToTest = string.IsNullOrEmpty(PhysicalApplicationPath) ? "" : Path.Combine(PhysicalApplicationPath, currentFileName);
            if (File.Exists(fileToTest))
            {
                return true;
            }

            return false;
        }

        #endregion Step methods.

        #endregion
    }
}
