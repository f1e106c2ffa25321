/*
 * Holds an application-relative URL with "~/" and a parameter collection, and turns them into
 * application-path, absolute, external or relative URLs, popup scripts, redirects or transfers.
 * With UseCookielessMode set, Create and CreateExternal add the current session id as
 * "ST_SessionIdOverride" before building. The popup, anchor, Redirect and Transfer methods all
 * call Create(), so they share its session and parameter behaviour. CreateNoParameters and
 * CreateRelative ignore cookieless mode.
 */
using CymeVik.Business.Services;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using System;
using System.Web;

namespace CymeVik.Web.UI.Navigation
{
    public class UrlCreator
    {
        public UrlCreator(string id, string url, ParameterCollection parameters)
        {
            _id = id;
            _parameters = parameters;
            _url = url;
        }

        public string Id
        {
            get { return _id; }
        }

        public bool UseCookielessMode { get; set; }

        public string Url
        {
            get { return _url; }
        }

        public virtual string Create()
        {
            // Adds to the shared parameter collection, so calling this more than once adds the
            // session id again. It needs HttpContext.Current with session state.
            if (UseCookielessMode)
            {
                _parameters.Add("ST_SessionIdOverride", HttpContext.Current.Session.SessionID);
            }
            return UrlUtils.CreateApplicationPathUrl(_url, _parameters, false);
        }

        public virtual string Create(IUrlServices services)
        {
            if(UseCookielessMode)
            {
                // Cookieless mode is not supported when going through IUrlServices.
                throw new NotImplementedException(); 
            }
            return services.ToAbsoluteUrl(_url, _parameters);
        }

        /// <summary>
        /// This works like Create(), but it builds through UrlUtils.CreateExternalUrl and needs the
        /// same session context when UseCookielessMode is set.
        /// </summary>
        public string CreateExternal()
        {
            if (UseCookielessMode)
            {
                _parameters.Add("ST_SessionIdOverride", HttpContext.Current.Session.SessionID);
            }
            return UrlUtils.CreateExternalUrl(_url, _parameters);
        }

        /// <summary>
        /// Both the parameters and cookieless mode are skipped, so only the bare path is returned.
        /// </summary>
        public string CreateNoParameters()
        {
            return UrlUtils.CreateApplicationPathUrl(_url);
        }

        public string CreateRelative()
        {
            // Assumes the URL starts with a two-character "~/" prefix; a shorter URL throws here.
            var caclulatedUrl = _url.Substring(2);

            // For example, "~/Pages/X.aspx" with no parameters gives "Pages/X.aspx". With
            // parameters it gives "Pages/X.aspx?" followed by the ToParameter output.
            return _parameters.Count == 0 
                ? caclulatedUrl 
                : caclulatedUrl + "?" + _parameters.ToParameter();
        }

        public string OpenPopup()
        {
            return OpenPopup("_popup");
        }

        public string OpenPopup(string target)
        {
            // The default popup size is 400 by 400.
            return OpenPopup(target, 400, 400);
        }

        public string OpenPopup(string target, int height, int width)
        {
            return JavaScriptUtils.GetOpenPopupScript(Create(), target, height, width);
        }

        public string OpenPopupAnchor(string text, string cssClass)
        {
            // The href is "javascript: " plus the script from OpenPopup(), so the anchor opens the
            // "_popup" target at 400 by 400.
            return HtmlUtils.Anchor(text, "javascript: " + OpenPopup(), cssClass);
        }

        public void Redirect()
        {
            // Response.Redirect with one argument ends the current response, so code after this
            // call does not run.
            HttpContext.Current.Response.Redirect(Create());
        }

        public void Transfer()
        {
            // Server.Transfer runs the target on the server without a browser round trip, so the
            // address the client sees does not change.
            HttpContext.Current.Server.Transfer(Create());
        }

        private readonly string _id;
        private readonly ParameterCollection _parameters;
        private readonly string _url;
    }
}
