/*
 * Holds the first route segment that CustomDirectRouteProvider uses for a controller in place of
 * stxapi.
 */
using System;

namespace CymeVik.Web.Services.Core
{
    [AttributeUsage(AttributeTargets.Class)]
    public class RouteBaseAttribute : Attribute
    {
        public string Base { get; private set; }

        public RouteBaseAttribute(string @base)
        {
            Base = @base;
        }
    }
}
