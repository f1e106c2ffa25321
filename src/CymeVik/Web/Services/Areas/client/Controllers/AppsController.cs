/*
 * Serves MVC views for the client area's app pages. Beta and Portal render their views with no
 * data, and Ionic hands the portal code to its view. Legacy and Legacy2 both fill ViewBag with
 * page info, a help map entry and an HTML-encoded title. Legacy2 first reads an X-Authorization
 * token from the request's Cookie header and, when one is present, sets the thread principal from
 * it. Both actions add the current page to the session's page history, but Legacy2 does so only
 * when a token was found.
 */
using System;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using CymeVik.Business.Config;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Applications.Resources;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.Services.Areas.client.Controllers
{
    public class AppsController : Controller
    {
        public ActionResult Beta()
        {
            return View();
        }

        public ActionResult Ionic(string portalCode, string pathInfo)
        {
            ViewData["portalCode"] = portalCode;
            return View();
        }
        public ActionResult Legacy()
        {
            ContextManager.Current.SessionManager.PageHistory.AddCurrent();
            ViewBag.PageInfo = new PageInfo(Request.ApplicationPath, Request.Url.AbsolutePath);
            // PageInfo must be set first, because its Id selects the help entry and its HelpId
            // keys the title text on the next line.
            ViewBag.HelpFileMapEntry = ApplicationUIContext.HelpUrlMap.GetHelpFileMapEntry(ViewBag.PageInfo.Id, HelpSection.Help);
            ViewBag.Title = System.Web.Security.AntiXss.AntiXssEncoder.HtmlEncode(ResourceAccessors.Page.GetText(ViewBag.PageInfo.HelpId), false);
            return View();
        }
        /// <summary>
        /// Access requires a signed-in user, as every ~/client page.
        /// </summary>
        [CymeVikAuthorize(UserPermission.AuthenticatedUser)]
        public ActionResult Legacy2(string pathInfo)
        {
            // The token comes from the raw Cookie header; an absent or empty value skips the
            // principal and page-history steps below.
            ParameterCollection cookieValues = new ParameterCollection(Request.Headers["Cookie"], false);
            string token = cookieValues.Get("X-Authorization");
            if (!String.IsNullOrEmpty(token))
            {
                // The principal built from the token is set on the current thread for later code
                // in this request.
                System.Threading.Thread.CurrentPrincipal = WebApiUtils.GetPrincipal(token);
                var cookie = new System.Web.HttpCookie("X-Authorization", token);
                cookie.Path = "/CymeVik/a2";
                ContextManager.Current.SessionManager.PageHistory.AddCurrent();
            }
            ViewBag.PageInfo = new PageInfo(Request.ApplicationPath, Request.Url.AbsolutePath);
            ViewBag.HelpFileMapEntry = ApplicationUIContext.HelpUrlMap.GetHelpFileMapEntry(ViewBag.PageInfo.Id, HelpSection.Help);
            // The resource text is HTML-encoded with numeric rather than named entities before it
            // becomes the page title.
            ViewBag.Title = System.Web.Security.AntiXss.AntiXssEncoder.HtmlEncode(ResourceAccessors.Page.GetText(ViewBag.PageInfo.HelpId),false);
            return View();
        }
        public ActionResult Portal()
        {
            return View();
        }
    }
}
