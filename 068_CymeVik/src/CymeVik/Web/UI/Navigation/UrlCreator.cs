/*
 * Holds a page id, a target url and a parameter collection, and turns them into application-path
 * or external urls, relative urls, popup scripts, anchors, redirects or server transfers.
 * OpenPopup, OpenPopupAnchor, Redirect and Transfer all go through Create. Create and
 * CreateExternal add the current session id to the stored parameters when cookieless mode is on.
 * They call Add on that same collection on every call.
 */
using System.Web;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Navigation
{
    public class UrlCreator
    {
        /// <summary>
        /// indicates whether the current session state is cookieless, so SessionId
        /// will be added to the url parameter collection.
        /// </summary>
        public bool UseCookielessMode { get; set; }

        public UrlCreator(string id, string url, ParameterCollection parameters)
        {
            _id = id;
            _parameters = parameters;
            _url = url;
        }

        private readonly string _id;
        public string Id
        {
            get { return _id; }
        }

        private readonly ParameterCollection _parameters;

        private readonly string _url;
        public string Url
        {
            get { return _url; }
        }

        public string Create()
        {
            var url = _url;

            // The session id override lets a cookieless session travel in the url. It reads the
            // current HTTP session, so it needs a request that has session state.
            if (UseCookielessMode)
            {
                _parameters.Add(
                    "ST_SessionIdOverride",
                    HttpContext.Current.Session.SessionID);
            }
            return UrlUtils.CreateApplicationPathUrl(url, _parameters);
        }

        public string CreateExternal()
        {
            var url = _url;

            if (UseCookielessMode)
            {
                _parameters.Add(
                    "ST_SessionIdOverride",
                    HttpContext.Current.Session.SessionID);
            }
            return UrlUtils.CreateExternalUrl(url, _parameters);
        }

        /// <summary>
        /// Ignores the stored parameters and cookieless mode and uses only the url.
        /// </summary>
        public string CreateNoParameters()
        {
            return UrlUtils.CreateApplicationPathUrl(_url);
        }

        /// <summary>
        /// Creates the url, but relative to the current path.
        /// </summary>
        public string CreateRelative()
        {
            // Drops the first two characters of Url. For example, '~/Pages/Home.aspx' becomes
            // 'Pages/Home.aspx'. A url shorter than two characters throws. Unlike Create, no
            // session id is added here.
            var url = Url.Substring(2);
            if (_parameters.Count == 0)
            {
                return url;
            }
            return url + "?" + _parameters.ToParameter();
        }

        public string OpenPopup()
        {
            return OpenPopup("_popup");
        }

        public string OpenPopup(string target)
        {
            // Defaults to a 400 by 400 popup. Note that the three-argument overload takes height
            // before width.
            return OpenPopup(target, 400, 400);
        }

        public string OpenPopup(string target, int height, int width)
        {
            return JavaScriptUtils.GetOpenPopupScript(Create(), target, height, width);
        }

        public string OpenPopupAnchor(string text, string cssClass)
        {
            // Wraps the default popup script in a javascript: href, so clicking the anchor opens
            // the popup in the '_popup' window.
            return HtmlUtils.Anchor(
                text,
                "javascript: " + OpenPopup(),
                cssClass);
        }

        public void Redirect()
        {
            // Response.Redirect with a single argument ends the current response, so code after a
            // call to Redirect does not run.
            HttpContext.Current.Response.Redirect(Create());
        }

        public void Transfer()
        {
            HttpContext.Current.Server.Transfer(Create());
        }
    }
}
