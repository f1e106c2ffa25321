using System;
using System.Collections.Generic;
using System.Globalization;
using CymeVik.Business.Config;
using CymeVik.Business.Services;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Value;
using CymeVik.Data.Core;

namespace CymeVik.Business.Portals
{
    /// <summary>
    /// This class is responsible for replacing tokens in a template.
    /// </summary>
    public class PortalPageFunctionExecuter : IPortalPageFunctionReplacer
    {
        /// <summary>
        /// Gets or sets the application path
        /// </summary>
        public string ApplicationPath { get; set; }

        /// <summary>
        /// Gets or sets the exception
        /// </summary>
        public Exception Exception { get; set; }

        /// <summary>
        /// Gets some information describing the portal.
        /// </summary>
        public Portal Portal { get; private set; }

        /// <summary>
        /// Gets or sets the match method
        /// </summary>
        public PortalUrlType PortalMatchMethod { get; set; }

        /// <summary>
        /// Gets or sets the current portal page
        /// </summary>
        public PortalPage Page { get; set; }

        /// <summary>
        /// Gets an object that describes the project.
        /// </summary>
        public ProjectValue Project
        {
            get; set;
        }

        public Subject Subject
        {
            get; set;
        }

        public User User
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the currently logged in user.
        /// </summary>
        public string Username
        {
            get; set;
        }

        readonly Dictionary<string, PortalPagePathAndType> _pageCache = new Dictionary<string, PortalPagePathAndType>(); 

        internal PortalPageFunctionExecuter(Portal portal, PortalPage page)
        {
            Project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(portal.ProjectId);
            Portal = portal;
            Page = page;
        }

        /// <summary>
        /// PortalPageFunctionExecuter
        /// </summary>
        public PortalPageFunctionExecuter(PortalPage page, string applicationPath)
        {
            Page = page;
            ApplicationPath = applicationPath;
        }

        /// <summary>
        /// PortalPageFunctionExecuter
        /// </summary>
        public PortalPageFunctionExecuter(Portal portal, PortalPage page, string applicationPath)
        {
            Project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(portal.ProjectId);
            Portal = portal;
            Page = page;
            ApplicationPath = applicationPath;
        }

        /// <summary>
        /// Replaces a token in a template.
        /// </summary>
        public virtual String Replace(PortalPageFunction function)
        {
            // For user portals these three names return the user's details before the subject
            // cases below are checked. That would throw if User is null.
            if (Portal != null && Portal.UserType == PortalUserType.User)
            {
                switch (function.Name.ToLower())
                {
                    case "firstname":
                        return User.FirstName;

                    case "middleinitial":
                        return User.MiddleInitial;

                    case "lastname":
                        return User.LastName;
                }
            }

            // A null definition (an unknown function) throws here. Callers are expected to have
            // validated first.
            switch (function.Definition.Name)
            {

                case PortalPageFunctionName.AllowRegistration:

                    // Lowercase "true" or "false" is returned so the text can be used directly in
                    // page script.
                    return Portal.AllowRegistration.ToString(CultureInfo.InvariantCulture).ToLower();

                case PortalPageFunctionName.AllowAnonymousDataEntry:

                    return Portal.AllowAnonymousDataEntry.ToString(CultureInfo.InvariantCulture).ToLower();

                case PortalPageFunctionName.ApplicationPath:

                    // Ensure that URL ends with /
                    return StringUtils.EnsureEndsWith(ApplicationPath, "/");

                case PortalPageFunctionName.BootstrapThemeUrl:

                    return Portal.BootstrapThemeUrl;

                case PortalPageFunctionName.ErrorMessage:

                    return Exception != null ? Exception.Message : "";

                case PortalPageFunctionName.StackTrace:

                    return Exception != null ? ExceptionUtils.FormatStackTraceForHtml(Exception) ?? "" : "";


                case PortalPageFunctionName.EmailAddress:

                    return User != null ? User.EmailAddress : "";


                case PortalPageFunctionName.FirstName:

                    // Subject names are blanked whenever the project hides them, even when a
                    // subject is loaded.
                    if (!Project.IsSubjectNameShown)
                    {
                        return "";
                    }

                    return Subject != null ? Subject.FirstName : "";


                case PortalPageFunctionName.LastName:

                    if (!Project.IsSubjectNameShown)
                    {
                        return "";
                    }

                    return Subject != null ? Subject.LastName : "";

                case PortalPageFunctionName.MiddleInitial:

                    if (!Project.IsSubjectNameShown)
                    {
                        return "";
                    }

                    return Subject != null ? Subject.MiddleInitial : "";

                case PortalPageFunctionName.Page_Code:

                    return Page.Code;

                case PortalPageFunctionName.Page_Description:

                    return Page.Description;

                case PortalPageFunctionName.Page_Name:

                    return Page.Name;

                case PortalPageFunctionName.Page_PageType:

                    return Page.PageType.ToString();

                case PortalPageFunctionName.Page_Path:

                    return Page.Path;

                case PortalPageFunctionName.Page_Title:

                    return Page.ConsolidatedTitle;

                case PortalPageFunctionName.Portal_AnonymousDataEntry:

                    return JavaScriptUtils.Convert(Portal.AllowAnonymousDataEntry);

                case PortalPageFunctionName.Portal_Code:

                    return Portal.Code;

                case PortalPageFunctionName.Portal_Description:

                    return Portal.Description;

                case PortalPageFunctionName.Portal_Fqdn:

                    return Portal.Fqdn;

                case PortalPageFunctionName.Portal_Default:

                    return JavaScriptUtils.Convert(Portal.IsDefault);

                case PortalPageFunctionName.Portal_Name:

                    return Portal.Name;

                case PortalPageFunctionName.Portal_PreferredUrlType:

                    return Portal.PreferredUrlType.ToString();

                case PortalPageFunctionName.Portal_Registration:

                    return JavaScriptUtils.Convert(Portal.AllowRegistration);

                case PortalPageFunctionName.Portal_UserType:

                    return Portal.UserType.ToString();

                case PortalPageFunctionName.Portal_Url:
                    // CreateUrl with an empty page path ends in a slash. The last character is cut
                    // to give the portal root without it.
                    var portalLocalRoot = CreateUrl(ApplicationPath, Portal, "", PortalMatchMethod);
                    return portalLocalRoot.Substring(0, portalLocalRoot.Length - 1);

                case PortalPageFunctionName.ProjectName:

                    return Project.ProjectName;

                case PortalPageFunctionName.ReferenceId:

                    // Like the name cases, a missing subject gives empty text.
                    return Subject == null ? "" : Subject.ReferenceId;

                case PortalPageFunctionName.ShowNameInformation:

                    return Project.IsSubjectNameShown.ToString(CultureInfo.InvariantCulture).ToLower();

                case PortalPageFunctionName.SubjectPortalUrl:

                    return CreateUrl(Portal.SubjectPortalPath);

                case PortalPageFunctionName.Username:
                    if (!string.IsNullOrEmpty(Username))
                    {
                        return Username;
                    }
                    // An explicitly set Username takes priority over the loaded user's name.
                    return User != null ? User.Username : "";

                case PortalPageFunctionName.Url:

                    var code = function.ParameterDictionary[PortalPageFunctionParameterName.PageCode].Value;
                    var pathAndType = GetPageByCode(function.Page.PortalId, code);

                    // Pages that are not accesable by anonymous users need additional query
                    // parameters to determine:
                    // 1) Which account it should log into (userId)
                    // 2) Which user's information should it display or change (changeUserId)
                    //
                    // If these values cannot be determined from the Fqdn, then they can be obtained via query string parameter
                    if (pathAndType == null)
                    {
                        // An unknown page code falls back to the portal's error page, which is
                        // sent the bad code as a query parameter.
                        var defaultErrorPage = ServiceLocator<IPortalPageServices>.Instance.Get(function.Page.PortalId, PortalPageType.Error, false, true, null);
                        pathAndType = new PortalPagePathAndType(defaultErrorPage.Path, defaultErrorPage.PageTypeId);
                    }

                    var queryString = "";
                    switch (pathAndType.PageType)
                    {
                        case PortalPageType.Error:
                            queryString = "error=Invalid page code: " + code;
                            break;
                        case PortalPageType.ResendVerificationEmail:
                        case PortalPageType.ChangePassword:
                            // The user id is sent encrypted so these pages know which account to
                            // act on.
                            queryString = User == null ? "" : "userId=" +
                                          EncryptionUtils.EncryptModelParameter("userId", User.UserId);
                            break;
                        default:
                            break;
                    }

                    // This repeats the Error case of the switch above and gives the same result.
                    if (pathAndType.PageType == PortalPageType.Error)
                    {
                        queryString = "error=Invalid page code: " + code;
                    }

                    return CreateUrl(ApplicationPath, Portal, pathAndType.Path, PortalMatchMethod, queryString);

                case PortalPageFunctionName.Version:

                    return "3.172.0065";

            }
            // Null signals that this executer does not handle the function.
            return null;
        }

        /// <summary>
        /// Creates the URL for a page of this portal.
        /// </summary>
        protected string CreateUrl(string pagePath)
        {
            return CreateUrl(ApplicationPath, Portal, pagePath, PortalMatchMethod);
        }

        /// <summary>
        /// Creates the URL for the portal page.
        /// </summary>
        public static string CreateUrl(string applicationPath, Portal portal, string pagePath, PortalUrlType matchMethod, string queryString = "",
                                       bool useExternalUrl = false)
        {
            return CreateUrl(applicationPath, portal.Fqdn, portal.Code, pagePath, matchMethod, queryString,
                useExternalUrl);
        }

        /// <summary>
        /// Creates the URL for the portal page.
        /// </summary>
        /// <param name="useExternalUrl">When true, it will create an external URL that includes the scheme and host name.</param>
        public static string CreateUrl(string applicationPath, string fqdn, string portalSubDomain, string pagePath, PortalUrlType matchMethod, string queryString = "", bool useExternalUrl = false)
        {
            if (pagePath == null)
            {
                throw new Exception("pagePath is null.");
            }
            // NotSet is rejected because it cannot choose between the path forms below.
            if (matchMethod == PortalUrlType.None)
            {
                // This shouldn't be reached through the GUI.
                throw new Exception("PortalMatchMethod has not been set.");
            }
            // In order for Telerik to open PDFs, the URL cannot end with an extension, so the p directory is added.
            // Also, there's another bug where the server file cache/webresource.ashx, must be used in the ResourceUrl instead
            // of resource.ashx, or telerik will break trying to load items from cache, thinking it is one of its own resources.
            string url = matchMethod == PortalUrlType.FilePath
                ? UrlUtils.Combine(new[] {applicationPath, "p", portalSubDomain, pagePath})
                : UrlUtils.Combine(new[] {applicationPath, pagePath});
            if (!string.IsNullOrEmpty(queryString))
            {
                url += "?" + queryString;
            }
            if (useExternalUrl)
            {
                var portalHostName = ApplicationContext.CymeVikDbSettings.PortalHostName;
                if (string.IsNullOrEmpty(portalHostName))
                {
                    // This returns a message string instead of throwing, so the text lands where a
                    // URL was expected.
                    return "PortalHostName is not set.  Cannot generate subdomain URL.";
                }
                // For a subdomain the portal code is prefixed, for example code "abc" and host
                // "portal.example" give "abc.portal.example". Host name matching uses the portal's
                // own Fqdn.
                if (matchMethod == PortalUrlType.SubDomain)
                {
                    portalHostName = portalSubDomain + "." + portalHostName;
                }
                else if (matchMethod == PortalUrlType.HostName)
                {
                    portalHostName = fqdn;
                }
                UrlScheme scheme = UrlScheme.Https;
                // HTTPS is used unless HTTP is explicitly allowed.
                if (ApplicationContext.CymeVikSettings.AllowHttp)
                {
                    scheme = UrlScheme.Http;
                }
                var externalPath = UrlUtils.CreateHostUrl(scheme, portalHostName);
                url = UrlUtils.Combine(new[] {externalPath, url});
            }
            return url;
        }

        private PortalPagePathAndType GetPageByCode(int portalId, string pageCode)
        {
            PortalPagePathAndType pathAndType;
            // Lookups are cached per executer, including misses stored as null, so repeated Url
            // functions on a page hit the service once per code.
            if (_pageCache.TryGetValue(pageCode, out pathAndType))
            {
                return pathAndType;
            }
            
            pathAndType = ServiceLocator<IPortalPageServices>.Instance.GetPathAndType(portalId, pageCode);
            _pageCache.Add(pageCode, pathAndType);
            return pathAndType;
        }
    }

}
