/*
 * Maps each incoming web request to a portal and page, then rewrites its path to a portal action,
 * data entry or generic page handler. The HTTP module builds a request context on BeginRequest,
 * stores it in the HTTP context items for later code, and asks it for a rewrite target. Building
 * the context resolves the portal by full host name, then subdomain code, then a /p/{code} path
 * prefix, and then derives the page path, page and action. The rewrite target carries the portal
 * id, page path, match method and any error in the query string.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using CymeVik.Business.Config;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.HttpModules
{
    public class PortalPageRequestContext
    {
        #region Constants and Fields

        /// <summary>
        /// The base path to the portal action pages.
        /// </summary>
        internal const string PortalUrlTemplate = @"~/app/CustomPortal/{0}";

        /// <summary>
        /// The path to the data entry form page.
        /// </summary>
        internal const string VariableGroupUpdatePage = @"~/Areas/app/WebForms/SubjectHome/MvcVariableGroupUpdate.aspx";

        /// <summary>
        /// The key name that is used to access the instance from the HTTP context.
        /// </summary>
        public const string KeyName = "CymeVikRequestContext";

        /// <summary>
        /// File paths served directly and never rewritten, stored relative to the application root
        /// without a leading slash. The lookup is exact and case-sensitive.
        /// </summary>
        private static readonly HashSet<string> DynamicCymeVikPages = new HashSet<string>
        {
            "app/VariablePanel/ProjectSubjectExpressionScript",
            "app/VariablePanel/ProjectSubjectVariableExpressionScript",
            "app/VariablePanel/VariableGroupScript",
            "VariableGroups/ScriptConsolidationHandler.axd",
            "WebResource.axd"
        };

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #endregion

        #region Properties

        /// <summary>
        /// Per-request instance kept in HttpContext.Items. The getter returns null outside a
        /// request or when nothing was stored. The setter needs a current HTTP context.
        /// </summary>
        public static PortalPageRequestContext Current
        {
            get
            {
                var current = HttpContext.Current;
                if (current == null || !current.Items.Contains(KeyName))
                {
                    return null;
                }
                return (PortalPageRequestContext)current.Items[KeyName];
            }
            set { HttpContext.Current.Items[KeyName] = value; }
        }

        public string ApplicationPath { get; private set; }

        public string Domain { get; private set; }

        public string FilePath { get; private set; }

        /// <summary>
        /// PagePath is empty until a portal is found and its slashes are trimmed. So
        /// /p/abc/api/orders counts as an API call only after the /p/abc prefix has been stripped
        /// into api/orders.
        /// </summary>
        public bool IsApiCall { get { return PagePath.StartsWith(@"api/"); }}

        /// <summary>
        /// If the <see cref="Page"/> is null and <see cref="PortalAction"/> is not <see cref="Business.Portals.PortalAction.Execute"/>
        /// and this is not an API call, the URL Rewriting will not be performed.
        /// </summary>
        public bool IsPortalRequestValid
        {
            get { return !(Page == null && PortalAction != PortalAction.Execute) || IsApiCall; }
        }

        public PortalPage Page { get; set; }

        public string PagePath { get; private set; }

        public string PhysicalApplicationPath { get; private set; }

        public Portal Portal { get; set; }

        public PortalAction PortalAction { get; private set; }

        public string SubDomain { get; private set; }

        /// <summary>
        /// Records which lookup found the portal. It is passed to CreateUrl and written into the
        /// rewritten query string as urlMatchMethod.
        /// </summary>
        internal PortalUrlType MatchMethod { get; private set; }
        /// <summary>
        /// Request path relative to the application root, starting with a slash after construction.
        /// GetByFilePath strips a /p/{code}/ prefix from it, and Process trims its slashes into
        /// PagePath.
        /// </summary>
        internal string PortalFilePath { get; private set; }

        public string Error { get; set; }

        /// <summary>
        /// Only set to true in unit tests.
        /// </summary>
        public bool IgnoreInvalidConfiguration { get; set; }

        #endregion

        #region Constructors

        #region Ctor(s)

        /// <summary>
        /// Intended to be used in unit tests.
        /// </summary>
        /// <param name="physicalApplicationPath"></param>
        /// <param name="applicationPath"></param>
        /// <param name="filePath"></param>
        /// <param name="hostName"></param>
        /// <param name="portalAction"></param>
        /// <param name="rootDomain"></param>
        /// <param name="ignoreInvalidConfiguration"></param>
        internal PortalPageRequestContext(string physicalApplicationPath, string applicationPath, string filePath, string hostName, string portalAction,
            string rootDomain = null, bool ignoreInvalidConfiguration = false)
        {
            // Empty defaults keep string checks such as IsApiCall from failing when Process stops
            // before a portal is found.
            Domain = "";
            PagePath = "";
            SubDomain = "";
            IgnoreInvalidConfiguration = ignoreInvalidConfiguration;

            PhysicalApplicationPath = physicalApplicationPath;
            ApplicationPath = applicationPath;
            FilePath = filePath;
            // FilePath must begin with the application path. Application path /site with file path
            // /site/p/abc/home gives /p/abc/home. Application path / with /p/abc gives p/abc,
            // which the next step turns into /p/abc.
            PortalFilePath = filePath.Substring(ApplicationPath.Length);

            if (!PortalFilePath.StartsWith("/"))
            {
                PortalFilePath = "/" + PortalFilePath;
            }

            // All portal and page resolution runs here, so the context is fully resolved, or left
            // without a portal, once construction finishes.
            Process(hostName, portalAction, rootDomain);
        }

        #endregion

        /// <summary>
        /// Builds a context for an already known portal and page without any lookup.
        /// ApplicationPath and MatchMethod keep their defaults, and page must not be null because
        /// its Path is read.
        /// </summary>
        internal PortalPageRequestContext(Portal portal, PortalPage page, PortalAction portalAction)
        {
            Portal = portal;
            Page = page;
            PagePath = page.Path;
            PortalAction = portalAction;
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Returns null when the checks are not ignored and either the database status or the
        /// overall configuration is invalid. The portal host name setting is passed on as the root
        /// domain for subdomain matching.
        /// </summary>
        public static PortalPageRequestContext Create(IConfigurationStatus configurationStatus, string physicalApplicationPath, string applicationPath, string filePath, 
            string hostName, string portalAction, bool ignoreInvalidConfiguration = false)
        {
            var settings = ApplicationContext.CymeVikDbSettings;
            // Skipping the configuration checks also skips the access time updates below.
            if (ignoreInvalidConfiguration)
            {
                // we may need to keep this setting in mind.
                return new PortalPageRequestContext(physicalApplicationPath, applicationPath, filePath, hostName, portalAction, settings.PortalHostName,
                    ignoreInvalidConfiguration);
            }

            // if the database and application are in a valid state, return a portal URL rewriter.
            if (configurationStatus.DatabaseConfigurationStatus.Status == DatabaseStatus.Valid && configurationStatus.IsValid)
            {
                // Access times are only touched on the validated path. A host can update both:
                // once when it equals the main host name, and once when it ends with the portal
                // host name.
                if (hostName.Equals(settings.HostName, StringComparison.OrdinalIgnoreCase))
                {
                    configurationStatus.UpdateLastHostNameUrlAccessTime();
                }

                if (settings.PortalHostName != null && hostName.EndsWith(settings.PortalHostName, StringComparison.OrdinalIgnoreCase))
                {
                    configurationStatus.UpdateLastPortalSubdomainAccessTime();
                }

                return new PortalPageRequestContext(physicalApplicationPath, applicationPath, filePath, hostName, portalAction, settings.PortalHostName,
                    ignoreInvalidConfiguration);
            }
            return null;
        }

        #endregion

        public string CreateUrl()
        {
            return PortalPageFunctionExecuter.CreateUrl(ApplicationPath, Portal, PagePath, MatchMethod);
        }

        /// <summary>
        /// Gets the context for the HttpRequest.
        /// </summary>
        public RewriteContext GetRewriteContext(string queryString)
        {
            if (!IsPortalRequestValid)
            {
                return null;
            }

            var query = queryString;
            string filePath;

            if (IsApiCall)
            {
                // API calls are rewritten under the application root with their query unchanged
                // and no portal parameters added.
                filePath = "~/" + PagePath;
                return new RewriteContext(filePath, "", query);
            }

            // Each parameter is appended only when absent, always with a leading ampersand. With
            // an empty query, portal 5, page path home and a subdomain match, the result is
            // &portalId=5&pagePath=home&urlMatchMethod=Subdomain.
            if (query.IndexOf("&portalId=", StringComparison.Ordinal) == -1 && !query.StartsWith("portalId="))
            {
                query += "&portalId=" + Portal.PortalId;
            }
            if (query.IndexOf("&pagePath=", StringComparison.Ordinal) == -1)
            {
                query += "&pagePath=" + PagePath;
            }
            if (query.IndexOf("&urlMatchMethod=", 0, StringComparison.OrdinalIgnoreCase) == -1)
            {
                query += "&urlMatchMethod=" + MatchMethod;
            }
            // Error is set by GetPage when the requested path was not found and the portal's error
            // page is served instead.
            if (!string.IsNullOrEmpty(Error))
            {
                query += "&error=" + Error;
            }

            // set the action
            if (PortalAction != PortalAction.Unknown)
            {
                // A request or page-derived action takes precedence over the page's form. For
                // example, UnlockAccount gives ~/app/CustomPortal/UnlockAccount.
                filePath = string.Format(PortalUrlTemplate, PortalAction);
            }
            else if (Page != null && Page.HasDataEntryForm)
            {
                //Data entry form page.
                filePath = VariableGroupUpdatePage;
            }
            else
            {
                // Every other resolved page goes to the generic Page action.
                filePath = string.Format(PortalUrlTemplate, "Page");
            }

            return new RewriteContext(filePath, "", query);
        }

        #region Match Portal

        /// <summary>
        /// Handles paths of the form /p/{code}/{rest}, where the code is the segment after /p/. For
        /// /p/abc/home/ the code is abc and, on a match, PortalFilePath becomes home/. With no
        /// match, PortalFilePath keeps only the /p/ prefix removed.
        /// </summary>
        private void GetByFilePath()
        {
            if (PortalFilePath.StartsWith("/p/"))
            {
                var service = ServiceLocator<IPortalServices>.Instance;

                PortalFilePath = PortalFilePath.Substring("/p/".Length);
                var index = PortalFilePath.IndexOf("/", StringComparison.InvariantCulture);
                index = index == -1 ? PortalFilePath.Length : index;
                var code = PortalFilePath.Substring(0, index);
                Portal = service.GetByCode(code);
                if (Portal != null)
                {
                    // get the portal path
                    var i = code.Length + 1;
                    // For /p/abc alone the index lies past the end, so the remaining path is empty
                    // and the portal's root page is looked up.
                    if (i < PortalFilePath.Length)
                    {
                        PortalFilePath = PortalFilePath.Substring(i);
                    } else
                    {
                        PortalFilePath = "";
                    }
                    MatchMethod = PortalUrlType.FilePath;
                }
            }
        }

        /// <summary>
        /// First lookup strategy used by Process: an exact match on the full host name.
        /// </summary>
        private void GetByHostName(string hostName)
        {
            var service = ServiceLocator<IPortalServices>.Instance;
            Logger.Trace("Attempting to match the portal based on hostname: {0}", hostName);
            Portal = service.GetByFqdn(hostName);
            if (Portal != null)
            {
                Logger.Debug("Found portal for hostname: {0}", hostName);
                MatchMethod = PortalUrlType.FullyQualifiedDomainName;
            }
        }

        /// <summary>
        /// Extracts a portal code from the host and looks it up. An empty code, as from a failed
        /// match, skips the lookup.
        /// </summary>
        private void GetBySubdomain(string hostName, string rootDomain)
        {
            var match = GetCodeMatchRegex(hostName, rootDomain);

            var code = match.Groups["code"].Value;
            Logger.Trace("Attempting to match subdomain by code: {0}", code);
            if (!string.IsNullOrEmpty(code))
            {
                var service = ServiceLocator<IPortalServices>.Instance;

                Portal = service.GetByCode(code);
                if (Portal != null)
                {
                    Logger.Debug("Found portal by subdomain for code: {0}", code);
                    MatchMethod = PortalUrlType.Subdomain;
                }
            }
        }

        /// <summary>
        /// Without a root domain, the code is the text before the first dot, so acme.example.org
        /// gives acme. With root domain example.org, the greedy pattern takes everything before the
        /// last .example.org, so a.b.example.org gives a.b. A failed match leaves the code group
        /// empty.
        /// </summary>
        private static Match GetCodeMatchRegex(string hostName, string rootDomain)
        {
            Match match;
            if (string.IsNullOrEmpty(rootDomain))
            {
                Logger.Trace("PortalHostName is not set, just attempting to use the sub-domain.");
                // this is a best attempt.
                match = Regex.Match(hostName, @"(?<code>.*?)[.].*", RegexOptions.IgnoreCase);
            }
            else
            {
                match = Regex.Match(hostName, string.Format("(?<code>.*)[.]{0}", rootDomain), RegexOptions.IgnoreCase);
            }
            return match;
        }

        #endregion

        /// <summary>
        /// Resolves Page in three steps: the exact path, then the path's index page, then the
        /// portal's error page with Error set. PagePath docs tries docs and then docs/index, and an
        /// empty path tries index.
        /// </summary>
        private void GetPage()
        {
            var service = ServiceLocator<IPortalPageServices>.Instance;
            Page = service.GetByPath(Portal.PortalId, PagePath);

            if (Page == null)
            {
                var updatedPath = PagePath;
                if (string.IsNullOrEmpty(PagePath))
                {
                    updatedPath = "index";
                }
                else
                {
                    updatedPath += "/index";
                }
                Logger.Trace("Attempting to lookup 'index' page by path: {0}", PagePath);
                Page = service.GetByPath(Portal.PortalId, updatedPath);
                // PagePath changes only when the index page exists; otherwise the error message
                // and query string keep the requested path.
                PagePath = Page == null ? PagePath : updatedPath;
            }

            if (Page == null)
            {
                Logger.Debug("Portal page was not found, aborting URL Rewriting.  Portal: {0}, Page: {1}", Portal.Name, PagePath);

                Error = string.Format("Page not found: {0}", PagePath);

                // If the portal has no error page, Page stays null and IsPortalRequestValid
                // depends on the action alone.
                Page = service.Get(Portal.PortalId, PortalPageType.Error);
                if (Page == null)
                {
                    Loggers.Application.Error("There is no error page defined in portal({0}) for request: {1}", Portal.Name, FilePath);
                }
            }

            if (Page != null)
            {
                // These two page types override any action parsed from the request, so
                // GetRewriteContext routes them to their action pages rather than the generic
                // page.
                if (Page.PageType == PortalPageType.UnlockAccount)
                {
                    Logger.Trace("UnlockAccount page found, setting PortalAction to UnlockAccount.");
                    PortalAction = PortalAction.UnlockAccount;
                }
                else if (Page.PageType == PortalPageType.VerifyEmail)
                {
                    Logger.Trace("VerifyEmail page found, setting PortalAction to VerifyEmail.");
                    PortalAction = PortalAction.VerifyEmail;
                }

                Logger.Trace("Page found. Portal: {0}, Page: {1}", Portal.Name, PagePath);
            }
        }

        /// <summary>
        /// Processes the request to ensure that it is a valid page request.
        /// </summary>
        private void Process(string hostName, string portalAction, string rootDomain = null)
        {
            var stopwatch = Stopwatch.StartNew();

            Logger.Trace("Attempting to determine portal and page for URL: {0}", FilePath);

            if (ShouldAbortUrlRewriting(hostName))
            {
                return;
            }

            // this occurs when the "PortalHostName" instance setting is empty
            if (!string.Equals(hostName, rootDomain, StringComparison.OrdinalIgnoreCase))
            {
                // When the host is not the bare root domain, the full host name is tried before
                // the subdomain code. Requests to the root domain itself can only match through a
                // /p/ path.
                GetByHostName(hostName);
                if (Portal == null)
                {
                    Logger.Debug("No portal found using hostname: {0}", hostName);
                    GetBySubdomain(hostName, rootDomain);
                }
            }

            if (Portal == null)
            {
                Logger.Debug("No portal found by subdomain");
                // Last lookup; on a match it also cuts PortalFilePath down to the path after the
                // portal code.
                GetByFilePath();
            }

            if (Portal == null)
            {
                Logger.Debug("No portal found by file path: {0}", PortalFilePath);
                var match = GetCodeMatchRegex(hostName, rootDomain);
                var code = match.Groups["code"].Value;
                // The not-found message is logged unless the subdomain code is test.
                if (code != "test")
                {
                    Logger.Debug("No portal was found, aborting URL Rewriting for request: {0}{1}", hostName, FilePath);
                }
            }
            else
            {
                // The raw request parameter is converted to the action enum, with Unknown supplied
                // as the default.
                PortalAction = portalAction.ChangeType(PortalAction.Unknown);

                PagePath = RemoveSlashesFromFrontAndBack(PortalFilePath);

                // Execute actions and API calls need no page, so the page lookups are skipped for
                // them.
                if (PortalAction != PortalAction.Execute && !IsApiCall)
                {
                    GetPage();
                }

                // Elapsed time is only logged when a portal was found.
                ReportTime(stopwatch);
            }
        }

        /// <summary>
        /// Trims at most one slash from each end, so /home/ becomes home and //home becomes /home.
        /// </summary>
        private string RemoveSlashesFromFrontAndBack(string pagePath)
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

        private void ReportTime(Stopwatch stopwatch)
        {
            stopwatch.Stop();
            Logger.Trace("URL Rewriting took {0}ms.", stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Returns true, leaving the request untouched, for any of these: test API paths; an
        /// invalid configuration unless ignored; the listed dynamic pages; main-host requests
        /// outside /p/; or a path that exists as a file on disk.
        /// </summary>
        private bool ShouldAbortUrlRewriting(string hostName)
        {
            if (FilePath.Contains(@"app/FunctionalTestApi") || FilePath.Contains(@"app/TestApi"))
            {
                return true;
            }

            if (!IgnoreInvalidConfiguration)
            {
                if (ApplicationContext.ConfigurationStatus != null && !ApplicationContext.ConfigurationStatus.IsValid)
                {
                    // no configurtation has been made yet
                    Logger.Debug("Invalid configuration({0}), aborting URL Rewriting.", ApplicationContext.ConfigurationStatus.Errors);
                    return true;
                }
            }

            // Relative path without a leading slash, the form in which DynamicCymeVikPages stores
            // its entries.
            var fileName = FilePath.Substring(ApplicationPath.Length);
            if (fileName.StartsWith("/"))
            {
                fileName = fileName.Substring(1);
            }

            if (DynamicCymeVikPages.Contains(fileName))
            {
                // it is a dynamic page that should be handled in full trust
                return true;
            }

            // With no physical application path the name is empty, and File.Exists returns false
            // for an empty path, so only the host rule can abort.
            var physicalFile = string.IsNullOrEmpty(PhysicalApplicationPath) ? "" : Path.Combine(PhysicalApplicationPath, fileName);

            // if it is on the main domain, hand it off
            // and check if the file exists.
            // if it does, skip the url rewriting
            if ((string.Equals(hostName, ApplicationContext.CymeVikDbSettings.HostName, StringComparison.OrdinalIgnoreCase) &&
                 !FilePath.StartsWith(UrlUtils.Combine(ApplicationPath, @"p/"))) || File.Exists(physicalFile))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Rewrite target for one request: virtual file path, extra path info, query string, and
    /// whether to redirect instead of rewriting in place.
    /// </summary>
    public class RewriteContext
    {
        public bool Redirect { get; set; }

        public string FilePath { get; set; }

        public string PathInfo { get; set; }

        public string QueryString { get; set; }

        public RewriteContext(string filePath, string pathInfo, string queryString, bool redirect = false)
        {
            FilePath = filePath;
            PathInfo = pathInfo;
            QueryString = queryString;
            Redirect = redirect;
        }

        /// <summary>
        /// Adds a question mark only when the query lacks one. File ~/x with query a=1 gives
        /// ~/x?a=1, and an empty query leaves the path alone.
        /// </summary>
        public string CreateUrl()
        {
            var url = FilePath;
            // check path info
            if (!string.IsNullOrEmpty(PathInfo))
            {
                url = UrlUtils.Combine(FilePath, PathInfo);
            }

            if (!string.IsNullOrEmpty(QueryString))
            {
                if (!QueryString.StartsWith("?"))
                {
                    url += "?";
                }
                url += QueryString;
            }

            return url;
        }
    }

    /// <summary>
    /// HTTP module that runs the portal lookup at the start of every request, then either redirects
    /// or rewrites the request path.
    /// </summary>
    public class PortalUrlRewriter : IHttpModule
    {
        #region Methods

        public void Dispose()
        {
            // code not necessary here.
        }

        public void Init(HttpApplication context)
        {
            context.BeginRequest += ContextOnBeginRequest;
        }

        private void ContextOnBeginRequest(object sender, EventArgs eventArgs)
        {
            var app = (HttpApplication) sender;
            var request = app.Request;

            var configurationStatus = ApplicationContext.ConfigurationStatus;
            var hostName = request.Headers["Host"];
            var context = PortalPageRequestContext.Create(configurationStatus, request.PhysicalApplicationPath, request.ApplicationPath, request.FilePath,
                hostName, request.Params["portalAction"], request.IsApiRequest());

            // Stored even when null, so later code in the same request reads Current as null.
            PortalPageRequestContext.Current = context;

            if (context != null)
            {
                // The raw query string is passed so parameters already present are kept and only
                // missing ones are appended.
                var rewriteContext = context.GetRewriteContext(request.QueryString.ToString());
                if (rewriteContext != null)
                {
                    // if the site requires SSL, redirect.
                    var uri = app.Request.Url;
                    // The HTTPS redirect applies only to requests that have a rewrite target.
                    if (uri.Scheme == @"http" && !ApplicationContext.CymeVikSettings.AllowHttp)
                    {
                        RedirectToHttps(uri, app);
                        return;
                    }

                    if (rewriteContext.Redirect)
                    {
                        app.Response.Redirect(rewriteContext.CreateUrl());
                    }
                    else
                    {
                        app.Context.RewritePath(rewriteContext.FilePath, rewriteContext.PathInfo, rewriteContext.QueryString);
                    }
                }
            }
        }

        private static void RedirectToHttps(Uri uri, HttpApplication app)
        {
            var port = "";
            if (uri.Port != 80)
            {
                port = ":" + uri.Port;
            }
            var url = @"https://" + uri.Host + port + uri.PathAndQuery;
            app.Response.Redirect(url);
        }

        #endregion
    }
}
