/*
 * Turns portal page functions into the text that replaces them when a page is rendered. Callers
 * set context such as User, Subject, Encounter, Exception and PortalMatchMethod before calling
 * Replace. Replace picks a value by the function's definition, builds page links through
 * CreateUrl, and returns null for functions it does not handle. Page paths looked up by code are
 * cached for the life of the instance. The page-and-path constructor leaves Portal and Project
 * null, so cases that read them need one of the other constructors.
 */
using System.Collections.Generic;
using System.Globalization;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Value;
using System;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Encryption;
using CymeVik.Business.Services;

namespace CymeVik.Business.Portals
{
	public class PortalPageFunctionExecuter : IPortalPageFunctionReplacer
	{
		private readonly Dictionary<string, PortalPagePathAndType> _pageCache = new Dictionary<string, PortalPagePathAndType>();

		public string ApplicationPath { get; set; }

		public IntervalEncounter Encounter { get; set; }

		public Exception Exception { get; set; }

		public string IntervalName { get; set; }

		public Portal Portal { get; private set; }

		public PortalUrlType PortalMatchMethod { get; set; }

		/// <summary>
		/// This required to assist in generating URLs.
		/// </summary>
		public PortalPage Page { get; set; }

		public ProjectValue Project { get; set; }

		public List<SubjectVariableGroupSummary> ProjectVariableGroups { get; set; }

		public Subject Subject { get; set; }

		public User User { get; set; }
		
		public string Username { get; set; }

		public string VariableGroupName { get; set; }

		/// <summary>
		/// This constructor overload is used when the page has not yet been saved.
		/// </summary>
		internal PortalPageFunctionExecuter(Portal portal, PortalPage page)
		{
			// The project is loaded once here so that the name-related functions can check
			// IsSubjectNameShown.
			Project = ServiceLocator<IProjectServices>.Instance.GetValue(portal.ProjectId);
			Portal = portal;
			Page = page;
		}

		public PortalPageFunctionExecuter(PortalPage page, string applicationPath)
		{
			Page = page;
			ApplicationPath = applicationPath;
		}

		public PortalPageFunctionExecuter(Portal portal, PortalPage page, string applicationPath)
		{
			Project = ServiceLocator<IProjectServices>.Instance.GetValue(portal.ProjectId);
			Portal = portal;
			Page = page;
			ApplicationPath = applicationPath;
		}

		public virtual string Replace(PortalPageFunction function)
		{
			// On portals of the User type, functions named firstname, middleinitial or lastname
			// come from the signed-in User. They are matched on Name, ignoring case, and take
			// precedence over the subject-based cases below.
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

			// Definition is read without a null check, so a function whose name did not parse
			// throws here.
			switch (function.Definition.Name)
			{
				case PortalPageFunctionName.AllowRegistration:
					// Booleans are written as lowercase 'true' or 'false'.
					return Portal.AllowRegistration.ToString(CultureInfo.InvariantCulture).ToLower();
				case PortalPageFunctionName.AllowAnonymousDataEntry:
					return Portal.AllowAnonymousDataEntry.ToString(CultureInfo.InvariantCulture).ToLower();
				case PortalPageFunctionName.ApplicationPath:
					return StringUtils.EnsureEndsWith(ApplicationPath, "/");
				case PortalPageFunctionName.DataEntryForm:
					// The form function returns its own marker, '#' plus Name, so it stays in the
					// output text.
					return "#" + function.Name;
				case PortalPageFunctionName.ErrorMessage:
					return Exception == null ? "" : Exception.Message;
				case PortalPageFunctionName.StackTrace:
					return Exception == null ? "" : ExceptionUtils.FormatStackTraceForHtml(Exception) ?? "";
				case PortalPageFunctionName.EmailAddress:
					return User == null ? "" : User.EmailAddress;
				case PortalPageFunctionName.FirstName:
					// Subject name parts come out empty when the project hides subject names or no
					// subject is set.
					return Project.IsSubjectNameShown ? (Subject == null ? "" : Subject.FirstName) : "";
				case PortalPageFunctionName.LastName:
					return Project.IsSubjectNameShown ? (Subject == null ? "" : Subject.LastName) : "";
				case PortalPageFunctionName.MiddleInitial:
					return Project.IsSubjectNameShown ? (Subject == null ? "" : Subject.MiddleInitial) : "";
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
				case PortalPageFunctionName.Page_Secure:
					return JavaScriptUtils.Convert(Page.EffectiveAuthentication == PortalPageAuthentication.Required);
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
					var absolutePath = CreateUrl(ApplicationPath, Portal, "", PortalMatchMethod);
					// With an empty page path, the portal URL is expected to end in '/', and its
					// last character is cut off.
					return absolutePath.Substring(0, absolutePath.Length - 1); // Removes ending /
				case PortalPageFunctionName.ProjectName:
					return Project.ProjectName;
				case PortalPageFunctionName.ReferenceId:
					return Subject == null ? "" : Subject.ReferenceId;
				case PortalPageFunctionName.ShowNameInformation:
					return Project.IsSubjectNameShown.ToString(CultureInfo.InvariantCulture).ToLower();
				case PortalPageFunctionName.Username:
                    // Returns User.Username only when the page requires authentication and no
                    // Username was supplied. In every other case the supplied Username is
                    // returned, even if it is null.
                    return !(Page.EffectiveAuthentication != PortalPageAuthentication.Required || !string.IsNullOrEmpty(Username)) ? User.Username : Username;
				case PortalPageFunctionName.Url:
					string pageCode = function.ParameterDictionary[PortalPageFunctionParameterName.PageCode].Value;
					// The lookup goes through the per-instance cache. A code that matches no page
					// gives null, and the link then points to the portal's error page instead.
					var pageCachePathAndType = GetPageByCode(function.Page.PortalId, pageCode);
					if (pageCachePathAndType == null)
					{
						var errorPage = ServiceLocator<IPortalPageServices>.Instance.Get(function.Page.PortalId, PortalPageType.Error, false);
						pageCachePathAndType = new PortalPagePathAndType(errorPage.Path, errorPage.PageTypeId);
					}
					var queryString = "";
					switch (pageCachePathAndType.PageType)
					{
						case PortalPageType.ChangePassword:
						case PortalPageType.ResendVerificationEmail:
							// These page types carry the encrypted user id when a user is loaded.
							queryString = User == null ? "" : "userId=" + EncryptionUtils.EncryptModelParameter("userId", User.UserId);
							break;
						case PortalPageType.Error:
							// The bad code goes into the query string. Example: code 'hom'
							// produces the query 'error=Invalid page code: hom'.
							queryString = "error=Invalid page code: " + pageCode;
							break;
					}
                    if (pageCachePathAndType.PageType == PortalPageType.Error)
                    {
                        queryString = "error=Invalid page code: " + pageCode;
                        
                    }
					return CreateUrl(ApplicationPath, Portal, pageCachePathAndType.Path, PortalMatchMethod, queryString);
				case PortalPageFunctionName.VariableGroupName:
					return VariableGroupName;
				case PortalPageFunctionName.Version:
					return "3.57.0001";
				default:
					// A set IntervalName answers EncounterName even when no Encounter is loaded.
					if (!string.IsNullOrEmpty(IntervalName) && function.Definition.Name == PortalPageFunctionName.EncounterName)
					{
						return IntervalName;
					}
					if (Encounter != null)
					{
						switch (function.Definition.Name)
						{
							case PortalPageFunctionName.CompletionProportion:
								return Encounter.CompletionProportion.ToString();
							case PortalPageFunctionName.DataCompletionStatus:
								return Encounter.DataCompletionStatus.ToString();
							case PortalPageFunctionName.EncounterDate:
								// ToShortDateString follows the current thread culture, so date
								// formats vary with it.
								return !Encounter.EncounterDate.HasValue ? "" : Encounter.EncounterDate.Value.ToShortDateString();
							case PortalPageFunctionName.EncounterName:
								return IntervalName ?? Encounter.IntervalName;
							case PortalPageFunctionName.ExpectedBeginDate:
								return Encounter.ExpectedDateRange.BeginDate.ToShortDateString();
							case PortalPageFunctionName.ExpectedDueDate:
								return Encounter.ExpectedDateRange.DueDate.ToShortDateString();
							case PortalPageFunctionName.ExpectedEndDate:
								return Encounter.ExpectedDateRange.EndDate.ToShortDateString();
							case PortalPageFunctionName.Instructions:
								return Encounter.SubjectDataEntryInstructionTemplate ?? "";
						}
					}
					// Null tells the caller that this executer has no value for the function.
					return null;
			}
		}

		protected string CreateUrl(string pagePath)
		{
			return CreateUrl(ApplicationPath, Portal, pagePath, PortalMatchMethod);
		}

		public static string CreateUrl(string applicationPath, Portal portal, string pagePath, PortalUrlType matchMethod, string queryString = "", bool useExternalUrl = false)
		{
			return CreateUrl(applicationPath, portal.Fqdn, portal.Code, pagePath, matchMethod, queryString, useExternalUrl);
		}

		public static string CreateUrl(string applicationPath, string fqdn, string portalSubDomain, string pagePath, PortalUrlType matchMethod, string queryString = "", bool useExternalUrl = false)
		{
			// Both checks throw a plain Exception. A None match method means PortalMatchMethod was
			// never set.
			if (pagePath == null)
			{
				throw new Exception("pagePath is null.");
			}
			if (matchMethod == PortalUrlType.None)
			{
				throw new Exception("PortalMatchMethod has not been set.");
			}

			string url;
			// With FilePath matching, the path identifies the portal, so the URL combines
			// applicationPath, 'p', the portal code and the page path. With the other match
			// methods the host identifies the portal, so only the application path and page path
			// are combined.
			if (matchMethod == PortalUrlType.FilePath)
			{
				url = UrlUtils.Combine(applicationPath, "p", portalSubDomain, pagePath);
			}
			else
			{
				url = UrlUtils.Combine(applicationPath, pagePath);
			}

			if (!string.IsNullOrEmpty(queryString))
			{
				url = url + "?" + queryString;
			}

			// External URLs add a scheme and a host. The host is the configured portal host name,
			// prefixed with the portal code for SubDomain matching, or the portal's own Fqdn for
			// HostName matching. FilePath keeps the configured host as it is.
			if (useExternalUrl)
			{
				string hostName = ApplicationContext.CymeVikDbSettings.PortalHostName;
				if (string.IsNullOrEmpty(hostName))
				{
					// A missing host name is reported by returning this message text as the
					// result, not by throwing.
					return "PortalHostName is not set.  Cannot generate subdomain URL.";
				}
				if (matchMethod == PortalUrlType.SubDomain)
				{
					hostName = portalSubDomain + "." + hostName;
				}
				else if (matchMethod == PortalUrlType.HostName)
				{
					hostName = fqdn;
				}

				// HTTPS is the default, and the AllowHttp setting switches external links to HTTP.
				UrlScheme scheme = UrlScheme.Https;
				if (ApplicationContext.CymeVikSettings.AllowHttp)
				{
					scheme = UrlScheme.Http;
				}
				var baseUrl = UrlUtils.CreateHostUrl(scheme, hostName);

				return UrlUtils.Combine(baseUrl, url);
			}
			return url;
		}

		private PortalPagePathAndType GetPageByCode(int portalId, string pageCode)
		{
			PortalPagePathAndType pageCachePathAndType;
			// The cache key is the page code alone, without portalId, and null results are stored
			// too. An unknown code therefore reaches the service only once per instance.
			if (_pageCache.TryGetValue(pageCode, out pageCachePathAndType))
			{
				return pageCachePathAndType;
			}
			pageCachePathAndType = ServiceLocator<IPortalPageServices>.Instance.GetPathAndType(portalId, pageCode);
			_pageCache.Add(pageCode, pageCachePathAndType);
			return pageCachePathAndType;
		}
	}
}
