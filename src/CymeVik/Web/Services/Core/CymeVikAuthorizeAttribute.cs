/*
 * Acts as a Web API authorization filter that authenticates the request, checks the current
 * principal's permissions against the customer, user, project, subject and site ids in the
 * request, and then checks that those ids belong together. IsAuthorized fixes the order: the flag
 * check, then authentication, then the access check in HasAnyAccess, then composite-key validation
 * over route and query values. Parameter names become entity key names either through
 * MapAuthorizationParameterAttribute overrides on the action or controller, or by keeping names
 * that end in "id". When IsAuthorized returns false, the framework calls
 * HandleUnauthorizedRequest, which throws instead of building a response.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Controllers;
using CymeVik.Business.Core;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;

#endregion

namespace CymeVik.Web.Services.Core
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true)]
    public class CymeVikAuthorizeAttribute : AuthorizeAttribute
    {
        /// <summary>
        /// When true, a failed authentication does not stop the request; it may only be combined
        /// with Secure = false.
        /// </summary>
        public bool AllowAuthorizeToFail { get; set; }
        public bool AuthorizeThread { get; set; } = true;
        public bool Secure { get; set; } = true;
        public bool Validate { get; set; } = true;
        public bool RequireCustomer { get; set; } = true;
        public bool RequireProject { get; set; } = true;
        public bool ValidateLowestAssociation { get; set; } = true;

        /// <summary>
        /// Holds the params array given to the constructor, so it is empty, not null, when no
        /// permissions are listed.
        /// </summary>
        public readonly IList<UserPermission> RequiredPermissions;

        public CymeVikAuthorizeAttribute(params UserPermission[] permissions)
        {
            this.RequiredPermissions = permissions;
        }

        protected override void HandleUnauthorizedRequest(HttpActionContext actionContext)
        {
            // Reads permissions from the first CymeVikAuthorizeAttribute found, with action-level
            // before controller-level, so the reported set may differ from this instance's own
            // list.
            IList<UserPermission> permissions = GetPermissions(actionContext);
            throw new NotAuthorizedException(WebApiUtils.GetControllerFullName(actionContext), actionContext.ActionDescriptor.ActionName, "", permissions.ToArray());
        }

        protected override bool IsAuthorized(HttpActionContext actionContext)
        {
            // This configuration check runs on every request, so a bad flag combination only
            // surfaces when a decorated action is called.
            if (this.Secure)
            {
                if (!this.AuthorizeThread || this.AllowAuthorizeToFail)
                {
                    throw new Exception("CymeVikAuthorizeAttribute cannot have Secure = true if AuthorizeThread = false or AllowAuthorizeToFail = true");
                }
            }

            // Authentication runs before the access check because HasAnyAccess reads
            // CymeVikPrincipal.Current and denies when it is null.
            var authenticateSuccessful = WebApiUtils.Authenticate(actionContext.Request);
            //we don't allow the thread/principal to be not set when a user's credentials aren't verified.
            if (this.AuthorizeThread && !authenticateSuccessful && !this.AllowAuthorizeToFail)
            {
                throw new WebApiException(ErrorDefinition.General.UnableToAuthenticate.ToError());
            }

            // With Secure = false the permission check is skipped entirely, but Validate can still
            // run the composite-key check below.
            if (this.Secure && !this.HasAnyAccess(actionContext, this.RequiredPermissions))
            {
                return false;
            }

            if (this.Validate)
            {
                VerifyCompositeKeys(actionContext, ValidateLowestAssociation);
            }

            return true;
        }

        private static IDictionary<string, int?> BuildCompositeKeyDictionary(IEnumerable<MapAuthorizationParameterAttribute> overrides, IDictionary<string, object> values)
        {
            // Two overrides with the same ParameterName, ignoring case, make ToDictionary throw.
            Dictionary<string, MapAuthorizationParameterAttribute> overrideDictionary = overrides.ToDictionary(v => v.ParameterName, StringComparer.OrdinalIgnoreCase);
            IDictionary<string, int?> compositeKeys = CollectionUtils.CreateCaseInsensitiveDictionary<int?>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                var key = pair.Key;
                if (overrideDictionary.ContainsKey(key))
                {
                    // For example, an override mapping parameter "pid" to EntityType.Project turns
                    // "pid" into the key "ProjectId", whether or not "pid" ends in "id".
                    key = overrideDictionary[key].EntityType + "Id";
                }
                else if (!key.EndsWith("id", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // A bare "id" parameter without an override cannot be tied to an entity, so it is
                // rejected instead of being skipped.
                if (key == "id")
                {
                    throw new Exception("A mapping attribute needs to be added for the id field.");
                }

                //avoid these fields since they are not project specific
                if (key == "fileId" || key == "documentId")
                {
                    continue;
                }

                // Add throws if two source names collapse to the same key, such as an override
                // name and a plain "...Id" parameter.
                compositeKeys.Add(key, ActionContextUtils.ConvertToNullableInt(pair.Value));
            }

            return compositeKeys;
        }

        internal static string VerifyCompositeKeys(IEnumerable<MapAuthorizationParameterAttribute> overrides, IDictionary<string, object> values, bool validateLowestAssociation)
        {
            IDictionary<string, int?> compositeKeys = BuildCompositeKeyDictionary(overrides, values);
            // With no id-like values there is nothing to cross-check, so the entity service is not
            // called and null signals success.
            if (compositeKeys.Count > 0)
            {
                // A non-null result names the key that failed validation; the caller turns it into
                // an error.
                return ServiceLocator<IEntityServices>.Instance.IsCompositeKeyValid(compositeKeys, validateLowestAssociation, false);
            }

            return null;
        }

        /// <summary>
        /// Gets the requested attribute if it is defined on either the method or the class.
        /// </summary>
        /// <typeparam name="T">The type of attribute the method resides in</typeparam>
        /// <param name="actionContext">The context where the attribute will be validated.</param>
        private static IList<T> GetCustomAttributesFromController<T>(HttpActionContext actionContext) where T : Attribute
        {
            List<T> attributes = new List<T>();
            // Action attributes are added before controller attributes, so callers that take the
            // first match prefer the action-level attribute.
            attributes.AddRange(actionContext.ActionDescriptor.GetCustomAttributes<T>());
            attributes.AddRange(actionContext.ControllerContext.ControllerDescriptor.GetCustomAttributes<T>());

            return attributes;
        }

        private bool HasAnyAccess(HttpActionContext actionContext, IEnumerable<UserPermission> requiredPermissions)
        {
            if (CymeVikPrincipal.Current == null)
            {
                return false;
            }

            // Each id is looked up through the same overrides, so a mapped parameter name still
            // reaches the right entity type.
            var overrides = GetCustomAttributesFromController<MapAuthorizationParameterAttribute>(actionContext);
            int? customerId = ActionContextUtils.GetEntityId(EntityType.Customer, actionContext, overrides, false);
            int? userId = ActionContextUtils.GetEntityId(EntityType.User, actionContext, overrides, false);
            int? projectId = ActionContextUtils.GetEntityId(EntityType.Project, actionContext, overrides, false);
            int? subjectId = ActionContextUtils.GetEntityId(EntityType.Subject, actionContext, overrides, false);
            int? siteId = ActionContextUtils.GetEntityId(EntityType.Site, actionContext, overrides, false);

            // When a request names a project and subject but no site, the site is derived from
            // that project-subject pair so site-scoped permissions still apply.
            if (projectId.HasValue && subjectId.HasValue && !siteId.HasValue)
            {
                siteId = ServiceLocator<IProjectSubjectServices>.Instance.GetSiteId(projectId.Value, subjectId.Value, null);
            }

            // The third argument is true only when a site id was given or derived, which makes the
            // site part of the check.
            return CymeVikPrincipal.Current.SecurityContext.HasAnyAccess(this.RequireCustomer, this.RequireProject, siteId != null, customerId, userId, projectId, siteId, subjectId, requiredPermissions.ToArray());
        }

        private static IList<UserPermission> GetPermissions(HttpActionContext actionContext)
        {
            var authorizeAttribute = GetCustomAttributesFromController<CymeVikAuthorizeAttribute>(actionContext).FirstOrDefault();
            if (authorizeAttribute == null)
            {
                return new List<UserPermission>();
            }
            return authorizeAttribute.RequiredPermissions;
        }

        private static void VerifyCompositeKeys(HttpActionContext actionContext, bool validateLowestAssociation)
        {
            // Query parameters are merged into the route value dictionary, so the key check sees
            // both sources.
            IDictionary<string, object> values = actionContext.Request.GetRouteData().Values;

            //Gather the route data parameters and the QueryString params together so we can check for composite mismatches
            foreach (KeyValuePair<string, string> pair in actionContext.Request.GetQueryNameValuePairs())
            {
                // On a name clash the route value wins and the query value is dropped.
                if (values.ContainsKey(pair.Key))
                {
                    continue;
                }

                values.Add(pair.Key, pair.Value);
            }

            IList<MapAuthorizationParameterAttribute> overrides = GetCustomAttributesFromController<MapAuthorizationParameterAttribute>(actionContext);

            string invalidCompositeKey = VerifyCompositeKeys(overrides, values, validateLowestAssociation);
            if (invalidCompositeKey != null)
            {
                // The offending ids are listed in the error along with the key the entity service
                // reported.
                var compositeIdsParsed = ConvertDictionaryToString(overrides, values);

                throw new WebApiException(ErrorDefinition.General.CompositeKeyValidationError.ToError(compositeIdsParsed, invalidCompositeKey));
            }
        }

        private static string ConvertDictionaryToString(IEnumerable<MapAuthorizationParameterAttribute> overrides, IDictionary<string, object> values)
        {
            // Uses the same key mapping as BuildCompositeKeyDictionary but keeps fileId and
            // documentId, so the message shows every id-like value.
            Dictionary<string, MapAuthorizationParameterAttribute> overrideDictionary = overrides.ToDictionary(v => v.ParameterName, StringComparer.OrdinalIgnoreCase);
            string data = "";
            foreach (KeyValuePair<string, object> pair in values)
            {
                var key = pair.Key;
                if (overrideDictionary.ContainsKey(key))
                {
                    key = overrideDictionary[key].EntityType + "Id";
                }
                else if (!key.EndsWith("id", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                if (key != "id")
                {
                    // Entries are concatenated with a trailing comma, for example "ProjectId:
                    // 5,SubjectId: 12,".
                    data += $"{key}: {pair.Value},";
                }
            }

            return data;
        }
    }
}
