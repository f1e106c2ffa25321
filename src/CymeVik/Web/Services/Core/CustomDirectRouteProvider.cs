/*
 * Builds the prefix for attribute-routed controllers by putting a base segment in front of the
 * prefix the default provider finds. The base is "stxapi" unless the controller carries a
 * RouteBase attribute, whose value replaces it.
 */
using System.Collections.ObjectModel;
using System.Web.Http.Controllers;
using System.Web.Http.Routing;

namespace CymeVik.Web.Services.Core
{
    public class CustomDirectRouteProvider : DefaultDirectRouteProvider
    {
        protected override string GetRoutePrefix(HttpControllerDescriptor controllerDescriptor)
        {
            string @base = "stxapi";

            Collection<RouteBaseAttribute> attributes = controllerDescriptor.GetCustomAttributes<RouteBaseAttribute>();
            if (attributes.Count > 0)
            {
                @base = attributes[0].Base;
            }

            var basePrefix = base.GetRoutePrefix(controllerDescriptor);
            // A controller with no prefix of its own is routed directly under the base; with
            // prefix "orders" the result is "stxapi/orders".
            if (string.IsNullOrEmpty(basePrefix)) return @base;
            return @base + "/" + basePrefix;
        }
    }
}
