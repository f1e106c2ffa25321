/*
 * Stores a page's application-relative URL and a page id derived from it, and wraps parameters
 * into UrlCreator instances for that page. Subclasses add typed creators on top.
 */
using System;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    [Serializable]
    public class PageLink
    {
        private readonly string _url;
        private readonly string _pageId;

        public string Url
        {
            get { return _url; }
        }

        public string PageId
        {
            get { return _pageId; }
        }

        public PageLink(string url, string rootUrl) :
            this(url, rootUrl, "")
        {
        }

        public PageLink(string url, string rootUrl, string idSuffix)
        {
            // The missing slash is appended so that a root of "~" and a root of "~/" both give
            // "~/" + url.
            if (!rootUrl.EndsWith("/"))
                rootUrl += "/";
            _url = rootUrl + url;

            // CreatePageId reads Url, so _url must be assigned before this line.
            _pageId = CreatePageId() + idSuffix;
        }

        protected UrlCreator UrlCreator(ParameterCollection parameters)
        {
            return new UrlCreator(PageId, Url, parameters);
        }

        protected ParameterCollection ProjectParameterCollection
        {
            get
            {
                ParameterCollection pc = new ParameterCollection();
                int? projectId = ContextManager.Current.CurrentProjectId;
                if (projectId.HasValue)
                    pc.Add("ProjectId", projectId);
                return pc;
            }
        }

        private string CreatePageId()
        {
            // Substring(2) drops the first two characters, which is "~/" for a "~" root, and
            // requires Url to have at least two. The rest then has ".aspx" removed and slashes
            // replaced with dots through StringUtils.
            string url = Url.Substring(2);

            url = StringUtils.ReplaceRecursive(url, ".aspx", "", false);
            url = StringUtils.ReplaceRecursive(url, "/", ".", true);

            return url;
        }
        
    }

}
