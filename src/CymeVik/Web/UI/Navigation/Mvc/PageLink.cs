/*
 * Builds page URLs from a base path and query parameters passed as alternating key and value
 * arguments. PageLink turns the pairs into a query collection. When the EncryptParameters setting
 * is on, it encrypts values whose key has a salt in EncryptedValueWhiteList. It then joins the
 * query to the base path, either relative to the application root or as an external absolute URL.
 * The MvcPageLink subclasses pass fixed request parameter keys and ids to the base GetUrl, and the
 * subject search link also builds ad hoc search URLs.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using CymeVik.Business.Config;
using CymeVik.Business.Subjects;
using SubjectSearchType = CymeVik.Business.Subjects.SubjectSearchType;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using System.Web;
using System;

namespace CymeVik.Web.UI.Navigation.Mvc
{
    public class PageLink
    {
        /// <summary>
        /// Expected to start with "~/", which GetRelativeBaseUrl removes.
        /// </summary>
        public string BaseUrl { get; private set; }

        public PageLink(string baseUrl)
        {
            BaseUrl = baseUrl;
        }

        /// <summary>
        /// Still appends "?", so "~/app/Home" gives "app/Home?".
        /// </summary>
        public string GetRelativeUrlNoParameters()
        {
            return GetRelativeUrl();
        }

        public string GetUrlNoParameters()
        {
            return GetUrl();
        }

        /// <summary>
        /// The query is always joined with "?", even when it is empty.
        /// </summary>
        public string GetRelativeUrl(params object[] parameters)
        {
            NameValueCollection query = BuildQuery(parameters);

            string baseUrl = GetRelativeBaseUrl();
            return baseUrl + "?" + query;
        }

        /// <summary>
        /// The query string is used exactly as given, with no encoding or encryption.
        /// </summary>
        protected string GetRelativeUrl(string queryString)
        {
            //This override was created because BuildQuery is encrypting the passed object but there are some special cases 
            //which should not be encrypted.
            string baseUrl = GetRelativeBaseUrl();
            return baseUrl + "?" + queryString;
        }

        /// <summary>
        /// Works like GetUrl but never encrypts, whatever the application setting.
        /// </summary>
        protected string GetUnencryptedUrl(params object[] parameters)
        {
            var query = BuildQuery(false, parameters);
            string baseUrl = UrlUtils.CreateExternalUrl(BaseUrl);

            return new UriBuilder(baseUrl)
            {
                Query = query.ToString()
            }.ToString();
        }

        /// <summary>
        /// The given query replaces any query already present in the external base URL.
        /// </summary>
        protected string GetUrl(string queryString)
        {
            string baseUrl = UrlUtils.CreateExternalUrl(BaseUrl);
            return new UriBuilder(baseUrl)
            {
                Query = queryString
            }.ToString();
        }

        protected string GetUrl(params object[] parameters)
        {
            var query = BuildQuery(parameters);

            return GetUrl(query.ToString());
        }

        /// <summary>
        /// Reads the arguments two at a time, key then value: the increment inside the body plus
        /// the loop's own advance i by two. An odd count indexes past the end, a null value becomes
        /// an empty string, and a repeated key keeps its last value. Example: ("ProjectId", 7,
        /// "SiteId", null) gives ProjectId=7&amp;SiteId= when no salts apply.
        /// </summary>
        private static NameValueCollection BuildQuery(bool encrypt, object[] parameters)
        {
            NameValueCollection parameterLookups = HttpUtility.ParseQueryString("");

            for (int i = 0; i < parameters.Length; i++)
            {
                var key = parameters[i++].ToString();
                var value = "";
                if (parameters[i] != null)
                {
                    value = parameters[i].ToString();
                }

                // Encryption needs both a salt for the key and the encrypt flag. Keys without a
                // salt stay as plain text.
                string salt = EncryptedValueWhiteList.GetSalt(key);

                if (!string.IsNullOrEmpty(salt) && encrypt)
                {
                    value = EncryptionUtils.EncryptModelParameter(salt, value);
                }

                parameterLookups[key] = value;
            }

            return parameterLookups;
        }

        private static NameValueCollection BuildQuery(object[] parameters)
        {
            // Takes the encrypt flag from the application-wide EncryptParameters setting.
            return BuildQuery(ApplicationContext.CymeVikSettings.EncryptParameters, parameters);
        }

        /// <summary>
        /// Drops the first two characters, so "~/app/Home" becomes "app/Home".
        /// </summary>
        private string GetRelativeBaseUrl()
        {
            // This removing the leading ~ from the Url
            return BaseUrl.Substring(2);
        }
    }

    public class PortalIdMvcPageLink : MvcPageLink
    {
        #region Constructor
        public PortalIdMvcPageLink(string controller, string action) : base(controller, action)
        {
        }
        #endregion

        public string GetUrl(int? portalId)
        {
            return GetUrl(MvcRequestParameter.PortalId, portalId);
        }

        public string GetUrlWithProjectId(int projectId)
        {
            return GetUrl(MvcRequestParameter.ProjectId, projectId);
        }
    }

    public class ProjectIdMvcPageLink : MvcPageLink
    {
        #region Constructor
        public ProjectIdMvcPageLink(string controller, string action) : base(controller, action)
        {
        }
        #endregion

        public string GetUrl(int? projectId)
        {
            return GetUrl(MvcRequestParameter.ProjectId, projectId);
        }
    }

    public class ReportTemplateIdMvcPageLink : MvcPageLink
    {
        #region Constructor
        public ReportTemplateIdMvcPageLink(string controller, string action) : base(controller, action)
        {
        }
        #endregion

        public string GetUrl(int customerId, int projectId, int? reportTemplateId)
        {
            return GetUrl(MvcRequestParameter.CustomerId, customerId,
                          MvcRequestParameter.ProjectId, projectId,
                          MvcRequestParameter.ReportTemplateId, reportTemplateId);
        }
    }

    public class SubjectIdMvcPageLink : MvcPageLink
    {
        #region Constructor
        public SubjectIdMvcPageLink(string controller, string action) : base(controller, action)
        {
        }
        #endregion

        public string GetUrl(int? subjectId)
        {
            return GetUrl(MvcRequestParameter.SubjectId, subjectId);
        }
    }

    public class SubjectReportMvcPageLink : MvcPageLink
    {
        #region Constructor
        public SubjectReportMvcPageLink(string controller, string action) : base(controller, action)
        {
        }
        #endregion

        public string GetUrl(int customerId, int projectId, int reportTemplateId, int subjectId, int? encounterId)
        {
            return GetUrl(MvcRequestParameter.CustomerId, customerId,
                          MvcRequestParameter.ProjectId, projectId,
                          MvcRequestParameter.ReportTemplateId, reportTemplateId,
                          MvcRequestParameter.SubjectId, subjectId,
                          MvcRequestParameter.EncounterId, encounterId);
        }
    }

    public class SubjectSearchMvcPageLink : MvcPageLink
    {
        #region Constructor
        public SubjectSearchMvcPageLink(string controller, string action) : base(controller, action)
        {
        }
        #endregion

        public string GetUrl(int? projectId)
        {
            // Unlike the other links, this one builds the URL with UrlBuilder from the encrypt
            // setting, controller and action, and returns its absolute form.
            UrlBuilder builder = UrlBuilder.CreateForController(ApplicationContext.CymeVikSettings.EncryptParameters, Controller, Action);
            builder.AddParameter<int?>("Parameters.ProjectId", projectId);

            return builder.ToAbsoluteUrl();
        }

        public string GetAdHocUrl(int? projectId, int? siteId, SubjectSearchType subjectSearchType)
        {
            // Adds AdhocSearch=true alongside the project, site and search type.
            return GetUrl("Parameters.ProjectId", projectId,
                          "Parameters.SiteId", siteId,
                          "Parameters.SearchType", subjectSearchType,
                          "AdhocSearch", true);
        }

        /// <summary>
        /// Always adds the project id and AdhocSearch, then search-value parameters chosen by quick
        /// search type. Any other type adds nothing more.
        /// </summary>
        public string GetAdHocUrl(int? projectId, SubjectQuickSearchType quickSearchType, string searchValue)
        {
            IList<object> parameters = new List<object>();
            parameters.Add("Parameters.ProjectId");
            parameters.Add(projectId);

            parameters.Add("AdhocSearch");
            parameters.Add(true);

            switch (quickSearchType)
            {
                case SubjectQuickSearchType.ReferenceId:
                    parameters.Add("Parameters.ReferenceId");
                    parameters.Add(searchValue);
                    break;
                case SubjectQuickSearchType.ProjectSpecificId:
                    parameters.Add("Parameters.ProjectSpecificId");
                    parameters.Add(searchValue);
                    break;
                case SubjectQuickSearchType.LastNameFirstName:
                    // Example: "Last,First" gives LastName "Last" and FirstName "First", while
                    // "Last" alone gives only LastName. Text after a second comma is dropped, and
                    // values are not trimmed, so "Last, First" keeps the leading space.
                    string[] names = searchValue.Split(',');
                    parameters.Add("Parameters.LastName");
                    parameters.Add(names[0]);

                    if (names.Length > 1)
                    {
                        parameters.Add("Parameters.FirstName");
                        parameters.Add(names[1]);
                    }
                    break;
            }

            // The list holds alternating keys and values, matching the pair layout GetUrl reads.
            return GetUrl(parameters.ToArray());
        }
    }

    public class UserIdMvcPageLink : MvcPageLink
    {
        #region Constructor
        public UserIdMvcPageLink(string controller, string action) : base(controller, action)
        {
        }
        #endregion

        public string GetUrl(int userId)
        {
            return GetUrl(MvcRequestParameter.UserId,
                          userId);
        }
    }
}
