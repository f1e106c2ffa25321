/*
 * Base type for every page link. It stores the page URL, made from a root URL and a page path, and
 * a page id derived from that URL. Subclasses fill a ParameterCollection with their own ids and
 * hand it to UrlCreator, which pairs it with PageId and Url. ProjectParameterCollection gives them
 * a starting collection with the current project id already in it.
 */
using System;
using CymeVik.Business.Config;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages {
	[Serializable]
	public class PageLink {
		private readonly string _url;
		private readonly string _pageId;
		private readonly string _idSuffix;

		public string Url {
			get { return _url; }
		}

		public string PageId {
			get { return _pageId; }
		}

		public PageLink(string url, string rootUrl) : this( url, rootUrl, ""){
		}

		public PageLink(string url, string rootUrl, string idSuffix) {
			// A root such as "~" becomes "~/", so "~" plus "Reports/View.aspx" yields
			// "~/Reports/View.aspx"; a null root throws here.
			if (!rootUrl.EndsWith( "/")) {
				rootUrl += "/";
			}
			_idSuffix = idSuffix;
			_url = rootUrl + url;
			// This must follow the assignment of _url because CreatePageId reads Url.
			_pageId = CreatePageId() + idSuffix;
		}

		protected UrlCreator UrlCreator(ParameterCollection parameters) {
			return new UrlCreator(PageId, Url, parameters);
		}

		/// <summary>
		/// Each read builds a new collection and adds ProjectId only when the current context holds
		/// a project, so callers get no project parameter when none is selected.
		/// </summary>
		protected ParameterCollection ProjectParameterCollection {
			get {
				var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
				var projectId = ContextManager.Current.CurrentProjectId;
				if (projectId.HasValue) {
					parameters.Add("ProjectId", projectId);
				}
				return parameters;
			}
		}

		private string CreatePageId() {
			// Substring(2) drops the first two characters, such as a leading "~/", and throws if
			// Url is shorter than two; ".aspx" is then removed and slashes turned into dots, so
			// "~/Admin/Users.aspx" gives "Admin.Users".
			return Url.Substring(2).ReplaceRecursive(".aspx", "", false).ReplaceRecursive("/", ".", true);
		}

		private string CreatePageId(string controller, string action) {
			return controller + "." + action + _idSuffix;
		}
	}
}
