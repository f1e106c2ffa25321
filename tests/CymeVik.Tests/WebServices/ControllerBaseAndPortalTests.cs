/*
 * Tests of the app area's routes and of ReportTemplatesController, driven through MVC's own
 * pipeline. Request builds a real HttpContext with an in-process session and sets
 * HttpContext.Current. It then registers the area's routes with its namespaces and matches the
 * path through SiteContext. Run takes that request context and executes a
 * ReportTemplatesController through IController.Execute, with ResultInvoker capturing the action's
 * result before it renders. The AppDomain data must be set before the HttpRequest is built, so
 * Request does it first.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.SessionState;
using CymeVik.Web.App._mvc.Models;
using CymeVik.Web.Services.Areas.app;
using CymeVik.Web.Services.Areas.app.Controllers;
using CymeVik.Web.Services.Areas.app.Models;
using Xunit;

namespace CymeVik.Tests.WebServices
{
    /// <summary>
    /// The app area's MVC controllers as MVC joins them: the App_Default route that AppAreaRegistration maps (with the
    /// area's namespaces, as RegisterAllAreas gives it), MVC's controller factory, and the controller's own Execute; the
    /// action's result is taken before it renders.
    /// </summary>
    public class ControllerBaseAndPortalTests
    {
        private sealed class ResultInvoker : ControllerActionInvoker
        {
            /// <summary>
            /// Remains null if execution never reaches the result stage.
            /// </summary>
            internal ActionResult Result;

            protected override void InvokeActionResult(ControllerContext controllerContext, ActionResult actionResult)
            {
                Result = actionResult;
            }
        }

        // Mono's HttpRequest outside a worker request gives "/" as its file path; the site's request gives the path asked for.
        private sealed class SiteContext : HttpContextWrapper
        {
            private readonly HttpRequestBase _request;

            internal SiteContext(HttpContext context) : base(context)
            {
                _request = new SiteRequest(context.Request);
            }

            public override HttpRequestBase Request => _request;
        }

        private sealed class SiteRequest : HttpRequestWrapper
        {
            internal SiteRequest(HttpRequest request) : base(request)
            {
            }

            /// <summary>
            /// For example, Path "/app/CustomPortal/Page" gives "~/app/CustomPortal/Page", which is
            /// what route matching compares.
            /// </summary>
            public override string AppRelativeCurrentExecutionFilePath => "~" + Path;
        }

        private static RequestContext Request(string path, string query = "")
        {
            // Sets the application's virtual path to "/" and its physical path to the test's base
            // directory before any HttpRequest is built.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            // The query is given both in the URL and as the third argument, which is where
            // HttpRequest takes its query string from; an empty query leaves a trailing "?".
            var context = new HttpContext(new HttpRequest("", "http://127.0.0.1" + path + "?" + query, query), new HttpResponse(new StringWriter()));
            // An in-process, cookie-based session with id "session1" and a 20-minute timeout,
            // marked new and writable, so code that touches Session finds one.
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("session1", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;

            var routes = new RouteCollection();
            var area = new AppAreaRegistration();
            var areaContext = new AreaRegistrationContext(area.AreaName, routes);
            // The ".*" suffix matches the area's namespace and every namespace below it. Because
            // namespaces are given, MVC marks the mapped route with UseNamespaceFallback false.
            areaContext.Namespaces.Add(typeof(AppAreaRegistration).Namespace + ".*");
            area.RegisterArea(areaContext);
            var wrapper = new SiteContext(context);
            // GetRouteData returns null when no area route matches the path.
            return new RequestContext(wrapper, routes.GetRouteData(wrapper));
        }

        // MVC's controller factory finds controllers through the BuildManager, which has no site outside a host: the
        // routed controller is made here.
        private static ActionResult Run(string path, string query)
        {
            var request = Request(path, query);
            // Whatever controller the route names, a ReportTemplatesController handles the
            // request.
            var controller = new ReportTemplatesController();
            var invoker = new ResultInvoker();
            // The invoker is set before Execute, so the action's result is captured rather than
            // rendered.
            controller.ActionInvoker = invoker;
            ((IController)controller).Execute(request);
            return invoker.Result;
        }

        [Fact]
        public void The_portal_rewrite_reaches_the_custom_portal_controller_and_app_Portal_stays_the_app_one()
        {
            var route = Request("/app/CustomPortal/Page").RouteData;
            Assert.Equal("CustomPortal", route.GetRequiredString("controller"));
            Assert.Equal("Page", route.GetRequiredString("action"));
            // With fallback off, a controller outside the area's namespaces is never chosen for
            // this route.
            Assert.Equal(false, route.DataTokens["UseNamespaceFallback"]);
            // "X.*" trimmed to "X." is the prefix a controller's namespace plus "." must start
            // with to be found under this route.
            var areaNamespace = Assert.Single((string[])route.DataTokens["Namespaces"]).TrimEnd('*');
            Assert.StartsWith(areaNamespace, typeof(CustomPortalController).Namespace + ".");
            Assert.StartsWith(areaNamespace, typeof(PortalController).Namespace + ".");
            // The portal area's PortalController falls outside the prefix, so "Portal" under the
            // app route resolves only to the app one.
            Assert.False((typeof(CymeVik.Web.Services.Areas.portal.Controllers.PortalController).Namespace + ".").StartsWith(areaNamespace));
        }

        [Fact]
        public void A_report_template_form_goes_back_on_cancel_delete_and_a_valid_copy_and_shows_the_form_otherwise()
        {
            // Cancel, Delete and a Copy with a numeric ProjectId all redirect to UrlReferrer.
            Assert.Equal("/Back", Assert.IsType<RedirectResult>(Run("/app/ReportTemplates/Update", "FormAction=Cancel&UrlReferrer=/Back")).Url);
            Assert.Equal("/Back", Assert.IsType<RedirectResult>(Run("/app/ReportTemplates/Update", "FormAction=Delete&UrlReferrer=/Back")).Url);
            Assert.Equal("/Back", Assert.IsType<RedirectResult>(Run("/app/ReportTemplates/Update", "FormAction=Copy&UrlReferrer=/Back&ProjectId=4")).Url);

            // "x" cannot bind to ProjectId, so ModelState is invalid and the form is shown instead
            // of a redirect.
            var invalidCopy = Assert.IsType<ViewResult>(Run("/app/ReportTemplates/Update", "FormAction=Copy&UrlReferrer=/Back&ProjectId=x"));
            Assert.False(invalidCopy.ViewData.ModelState.IsValid);

            // Update binds the ids into ReportsUpdateModel; the test expects ReportTemplateId 9 on
            // the returned model.
            var update = Assert.IsType<ViewResult>(Run("/app/ReportTemplates/Update", "FormAction=Update&ProjectId=4&ReportTemplateId=9"));
            var model = Assert.IsType<ReportsUpdateModel>(update.Model);
            Assert.Equal(FormAction.Update, model.FormAction);
            Assert.Equal(9, model.ReportTemplateId);
        }
    }
}
