/*
 * Registers the application's filters in two separate pipelines: MVC global filters for
 * controllers and views, and Web API filters for HTTP services. Each method only appends filter
 * instances to the collection it is given, in the order listed.
 */
using System.Web.Http.Filters;
using System.Web.Mvc;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Core.Mvc;
using CymeVik.Web.UI.Core.Mvc.ActionFilters;

namespace CymeVik.Web.Services
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            // MVC runs filters of the same scope and order in the order they were registered, so
            // changing these lines can change execution order.
            filters.Add(new CymeVikHandleErrorAttribute());
            filters.Add(new CultureSelectorActionFilter());
            filters.Add(new LogoutTimeUpdaterActionFilter());
            filters.Add(new ViewBagDecoratorActionFilter());
        }

        public static void RegisterWebApiFilters(HttpFilterCollection filters)
        {
            // These go into the Web API pipeline, which is separate from the MVC filters above.
            filters.Add(new VerifyValidConfigurationFilter());
            filters.Add(new VerifyAuthorizationAppliedFilter());
            filters.Add(new UnhandledExceptionFilter());
            filters.Add(new NoCacheHeaderFilter());
            filters.Add(new ThrottleFilter());
        }
    }
}
