/*
 * Lets controllers and actions require roles given as enum values; the constructor turns them into
 * the comma-separated Roles string that AuthorizeAttribute checks.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using CymeVik.Common.Core;
using CymeVik.Business.Users;

namespace CymeVik.Web.App._mvc.Controllers
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true)]
    public class CymeVikAuthorizeAttribute : AuthorizeAttribute
    {
        public CymeVikAuthorizeAttribute(params object[] roles)
        {
            if (roles.Any(r => r.GetType().BaseType != typeof(Enum)))
                throw new ArgumentException("roles");

            // Each value becomes its enum member name; for example, two values named A and B give
            // "A,B".
            Roles = string.Join(",", roles.Select(r => Enum.GetName(r.GetType(), r)));
        }
    }
}
