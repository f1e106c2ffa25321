/*
 * Helpers that read authorization data out of a Web API action context. Permission lookup returns
 * the required permissions of the first CymeVikAuthorize attribute found, or an empty list. Entity
 * id lookup builds a camel-case parameter name from an entity type and lets a matching override
 * replace it. It reads that name from route data, and optionally from the query string, then
 * converts the result to a nullable int that is null whenever the value is missing or not numeric.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Routing;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Utils;
using System.Net.Http;

namespace CymeVik.Web.Services.Core
{
    public static class ActionContextUtils
    {
        public static IList<UserPermission> GetPermissionsForActionContext(HttpActionContext actionContext)
        {
            var authAttribute = GetCustomAttributesFromController<CymeVikAuthorizeAttribute>(actionContext).FirstOrDefault();
            if (authAttribute == null)
                // default to no permissions
                return new List<UserPermission>();
            return authAttribute.RequiredPermissions;
        }

        private static IEnumerable<T> GetCustomAttributesFromController<T>(HttpActionContext actionContext) where T : Attribute
        {
            var attributes = new List<T>();
            // Action attributes are added before controller attributes, so FirstOrDefault in the
            // caller prefers an attribute on the action over one on the controller.
            attributes.AddRange(actionContext.ActionDescriptor.GetCustomAttributes<T>());
            attributes.AddRange(actionContext.ControllerContext.ControllerDescriptor.GetCustomAttributes<T>());
            return attributes;
        }

        public static int? GetEntityId(EntityType type, HttpActionContext actionContext, 
            IList<MapAuthorizationParameterAttribute> fieldNameOverrides = null, bool searchQueryString = false)
        {
            IHttpRouteData actionRouteData = actionContext.ControllerContext.RouteData;
            var name = CreateEntityIdFieldName(type);
            if (fieldNameOverrides != null && fieldNameOverrides.Any())
            {
                foreach (var nameOverride in fieldNameOverrides)
                {
                    // Only the first override whose EntityType matches is used; any later match
                    // for the same type is ignored.
                    if (nameOverride.EntityType == type)
                    {
                        name = nameOverride.ParameterName;
                        break;
                    }
                }
            }
            var value = WebApiUtils.GetRouteValue(actionRouteData, name);
            // Route data takes precedence; the query string is read only when asked for and the
            // route gave null, and a missing query key also yields null.
            if (searchQueryString && value == null)
            {
                //check query string values
                value = actionContext.Request.RequestUri.ParseQueryString()[name];

            }
            return ConvertToNullableInt(value);
        }

        public static int? ConvertToNullableInt(object value)
        {
            if (value == null) return null;
            try
            {
                // Convert.ToInt32 accepts numeric strings such as "42" and boxed numbers, and
                // rounds a double 3.7 to 4; "abc" or a value past Int32 range throws and is turned
                // into null below.
                return Convert.ToInt32(value);
            }
            catch
            {
                return null;
            }
        }

        private static string CreateEntityIdFieldName(EntityType type)
        {
            var idName = type.ToString() + "Id";
            // Only the first letter is lowercased: an enum member named Site gives "SiteId" and
            // then "siteId", the camel-case form used for route parameter names.
            idName = Char.ToLower(idName[0]) + idName.Substring(1);
            return idName;
        }
    }
}
