/*
 * Tests for the system configuration form, the wizard summary panel, the site's route table and
 * the subject quick search. Validated reproduces the model validation step. It runs the
 * DataAnnotations validator over the model and copies each result into the controller's
 * ModelState, so an action called afterwards sees the errors it would see after binding.
 * SiteRoutes builds the route table by calling the area's and the site's registration methods
 * through reflection. ControllerFactory then resolves the routed controller name against a type
 * cache filled from two of the site's assemblies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Applications;
using CymeVik.Tests.WebUI;
using CymeVik.Web.App._mvc.Models;
using CymeVik.Web.App._mvc.Models.Subjects;
using CymeVik.Web.App._mvc.Models.SystemConfiguration;
using CymeVik.Web.Services.Areas.app;
using CymeVik.Web.UI.Core.Mvc;
using CymeVik.Web.UI.Utils;
using Xunit;

namespace CymeVik.Tests.Site
{
    public class SystemConfigurationAndRoutesTests
    {
        // What MVC does with a posted form before the action runs: the model's validation fills ModelState.
        private static T Validated<T>(T controller, object model) where T : Controller
        {
            // The final true makes the validator check every property attribute, not only
            // [Required].
            var results = new List<ValidationResult>();
            Validator.TryValidateObject(model, new ValidationContext(model), results, true);
            // A result with no member names adds nothing to ModelState, because only named members
            // get an error.
            foreach (var result in results)
            {
                foreach (var member in result.MemberNames)
                {
                    controller.ModelState.AddModelError(member, result.ErrorMessage);
                }
            }
            // Returning the same controller lets a test build and validate it in one expression.
            return controller;
        }

        /// <summary>
        /// The other fields get fixed values, so a test varies only the host name and the remote
        /// document path; a null path leaves that field unset.
        /// </summary>
        private static ConfigurationModel Configuration(string hostName, string remoteDocumentPath = null)
        {
            return new ConfigurationModel
            {
                FormAction = FormAction.Update, HostName = hostName, PortalHostName = "portal.example", SmtpServer = "smtp.example",
                SystemAdministratorEmailAddress = "admin@example", IgnoreInvalidSmtpSettings = true, RemoteDocumentPath = remoteDocumentPath
            };
        }

        [Fact]
        public void ConfigurationUpdateWithAProtocolInTheHostNameShowsTheFormAgainWithoutSaving()
        {
            WebHost.Request();
            // The only bad value is the scheme prefix on the host name, so the one HostName error
            // can come from nothing else.
            var model = Configuration("https://cymevik.example");
            var controller = Validated(new Web.Services.Areas.app.Controllers.SystemConfigurationController(), model);

            var result = Assert.IsType<ViewResult>(controller.Update(model));

            // The same model instance comes back in the view result, which means the form is shown
            // again with the user's input.
            Assert.Same(model, result.Model);
            Assert.Contains("InvalidHostName", Assert.Single(controller.ModelState["HostName"].Errors).ErrorMessage);
        }

        [Fact]
        public void ConfigurationModelChecksTheRemoteDocumentPathOnlyWhenOneIsGiven()
        {
            WebHost.Request();
            // The path names a directory that does not exist on the test machine, so exactly one
            // result is expected.
            var missing = Configuration("cymevik.example", "/no/such/directory");
            var results = new List<ValidationResult>();

            Assert.False(Validator.TryValidateObject(missing, new ValidationContext(missing), results, true));
            Assert.Contains("RemoteDocumentsDirectoryDoesNotExist", Assert.Single(results).ErrorMessage);
            // With no path, the whole model validates, which shows that the fixed values from
            // Configuration pass on their own.
            var none = Configuration("cymevik.example");
            Assert.True(Validator.TryValidateObject(none, new ValidationContext(none), new List<ValidationResult>(), true));
        }

        [Fact]
        public void SummaryPanelReportsTheStatusTheStartRegisteredWhenTheDatabaseCannotBeReached()
        {
            var panel = Markup.Parse(new SystemConfiguration_Controls_WizardSummary());
            // The start's registration of the settings and the status, the settings pointing at a port of this machine where no SQL Server listens.
            typeof(SystemUtils).GetMethod("RegisterSettings", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[]
                { new CymeVikSettings { DbConnectionString = "data source=127.0.0.1,1;initial catalog=CymeVik;user id=cymevik;password=x;connect timeout=2" } });
            // Reads a non-public instance property of the parsed panel by name; the value is taken
            // when Read is called, after the settings were registered.
            object Read(string property) => typeof(SystemConfiguration_Controls_WizardSummary).GetProperty(property, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);

            // The status comes back as ServerInaccessible because nothing answers at the
            // registered address, and the two-second connect timeout bounds the wait.
            Assert.Equal(DatabaseStatus.ServerInaccessible, ((IDatabaseConfigurationStatus)Read("DatabaseConfigurationStatus")).Status);
            Assert.False((bool)Read("DoesLogDirectoryExist"));
        }

        /// <summary>
        /// Route matching reads only AppRelativeCurrentExecutionFilePath and PathInfo, so only
        /// those two are overridden; other HttpRequestBase members throw NotImplementedException.
        /// </summary>
        private class Request : HttpRequestBase
        {
            private readonly string _path;
            public Request(string path) { _path = path; }
            public override string AppRelativeCurrentExecutionFilePath => _path;
            public override string PathInfo => "";
        }

        /// <summary>
        /// Only Request is overridden, which is all GetRouteData and GetControllerType read from
        /// the context here.
        /// </summary>
        private class Context : HttpContextBase
        {
            private readonly HttpRequestBase _request;
            public Context(string path) { _request = new Request(path); }
            public override HttpRequestBase Request => _request;
        }

        // The site's start-up (MvcUtils.RegisterMvc) maps the app area and then its own mvc/{controller}/{action}.aspx route.
        private static RouteCollection SiteRoutes()
        {
            // RouteCollection tries routes in the order they were added, so the app area's routes
            // are matched before the site's mvc/… route.
            var routes = new RouteCollection();
            // CreateContextAndRegister is non-public; the null argument is the state object passed
            // to registration.
            typeof(AreaRegistration).GetMethod("CreateContextAndRegister", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new AppAreaRegistration(), new object[] { routes, null });
            typeof(MvcUtils).GetMethod("RegisterRoutes", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { routes });
            return routes;
        }

        // MVC's controller factory over the controllers of the site's assemblies, as BuildManager lists them to it under ASP.NET.
        private class ControllerFactory : DefaultControllerFactory
        {
            public ControllerFactory()
            {
                // Keeps public, non-abstract IController types whose names end in "Controller",
                // which is the rule MVC's own type cache applies.
                var controllers = new[] { typeof(Web.App._mvc.Controllers.HomeController).Assembly, typeof(AppAreaRegistration).Assembly }
                    .SelectMany(a => a.GetTypes()).Where(t => t.IsPublic && !t.IsAbstract && typeof(IController).IsAssignableFrom(t) && t.Name.EndsWith("Controller"));
                // The factory's private type cache is replaced. Each key is the type name without
                // the "Controller" suffix, compared case-insensitively, and maps to a lookup by
                // namespace. For example, both SystemController types land under "System" with two
                // namespaces, and the route's namespace token picks between them.
                var cache = typeof(DefaultControllerFactory).GetProperty("ControllerTypeCache", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
                cache.GetType().GetField("_cache", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cache, controllers
                    .GroupBy(t => t.Name.Substring(0, t.Name.Length - "Controller".Length), StringComparer.OrdinalIgnoreCase)
                    .ToDictionary(g => g.Key, g => g.ToLookup(t => t.Namespace ?? "", StringComparer.OrdinalIgnoreCase), StringComparer.OrdinalIgnoreCase));
            }

            /// <summary>
            /// GetControllerType is protected; this exposes it with a context at "~/" and the
            /// routed "controller" value.
            /// </summary>
            public Type Resolve(RouteData routeData) => GetControllerType(new RequestContext(new Context("~/"), routeData), routeData.GetRequiredString("controller"));
        }

        [Theory]
        [InlineData("~/mvc/System/Back.aspx", typeof(Web.App._mvc.Controllers.SystemController))]
        [InlineData("~/app/System/Summary", typeof(Web.Services.Areas.app.Controllers.SystemController))]
        [InlineData("~/mvc/SystemConfiguration/Wizard.aspx", null)] // an area controller answers only under its area's URL rules
        public void EachUrlOfTheTwoSystemControllersReachesOneController(string url, Type controller)
        {
            // The same context type is used for routing and resolution, so the outcome depends
            // only on the URL's routes and namespace tokens.
            var routeData = SiteRoutes().GetRouteData(new Context(url));

            Assert.Equal(controller, new ControllerFactory().Resolve(routeData));
        }

        [Fact]
        public void SubjectQuickSearchByReferenceIdWithoutOneLooksNoSubjectUp()
        {
            WebHost.Request();
            // Command asks for a search by reference id but none is given, so validation must fail
            // before any lookup.
            var model = new QuickSearchModel { Command = "ReferenceId" };
            var controller = Validated(new Web.App._mvc.Controllers.SubjectController(), model);

            var result = Assert.IsType<PartialViewResult>(controller.QuickSearch(model));

            Assert.Equal("_QuickSearch", result.ViewName);
            // The partial view is returned with ModelState still invalid, so the form shows its
            // errors.
            Assert.False(controller.ModelState.IsValid);
        }
    }
}
