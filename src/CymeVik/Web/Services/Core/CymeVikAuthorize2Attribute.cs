/*
 * Action-level authorization that runs up to three checks in a fixed order: composite key
 * validation over id values, authentication of the request, and a permission check against the
 * current principal's role assignments. Each check is switched by a property, and
 * ValidateCompositeKey, AuthorizeThread and ValidatePermission default to true. Id values come
 * from route data, the query string, scalar action arguments and, for POST, PUT and PATCH,
 * properties of model arguments, and are combined into a SignificantEntityKey that role
 * assignments test. Failed key or authentication checks throw WebApiException; a failed permission
 * check returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Principal;
using System.Web;
using System.Web.Http;
using System.Web.Http.Controllers;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Errors;
using static CymeVik.Common.Core.Loggers;
using CymeVik.Common.Core.Security;
using CymeVik.Web.Services.Core.Utils;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.Services.Core
{
    [AttributeUsage(AttributeTargets.Method)]
    public class CymeVikAuthorize2Attribute : AuthorizeAttributeBase
    {
        /// <summary>
        /// Any one of these permissions is enough for access; see HasAnyAccessInternal.
        /// </summary>
        private readonly IList<Permission> _requiredPermissions;

        /// <summary>
        /// When true, a failed authentication does not stop the request; it may only be combined
        /// with ValidatePermission set to false.
        /// </summary>
        public bool AllowAuthorizeToFail { get; set; }

        public bool AuthorizeThread { get; set; } = true;

        public bool ValidateCompositeKey { get; set; } = true;

        public bool ValidatePermission { get; set; } = true;

        public bool ValidateLowestAssociation { get; set; } = true;

        /// <summary>
        /// Raw constructor arguments are handed to Permission.CreateFromObjectPairs; an empty
        /// argument list leaves _requiredPermissions null, which IsAuthorized rejects when
        /// ValidatePermission is on.
        /// </summary>
        public CymeVikAuthorize2Attribute(params object[] data)
        {
            if (data.Length == 0)
            {
                return;
            }
            _requiredPermissions = Permission.CreateFromObjectPairs(data);
        }

        protected override bool IsAuthorized(HttpActionContext actionContext)
        {
            // The permission check needs an authenticated principal, so it is refused with
            // AuthorizeThread off or failures allowed; the defaults (true, true, false) pass.
            if (ValidatePermission 
                && (!AuthorizeThread || AllowAuthorizeToFail))
                 throw new Exception("CymeVikAuthorizeAttribute cannot have ValidatePermission = true if AuthorizeThread = false or AllowAuthorizeToFail = true");

            // Runs before authentication, so a request with an invalid id combination fails with a
            // key error even if it would also fail authentication.
            if (ValidateCompositeKey)
            {
                VerifyCompositeKeys(actionContext, ValidateLowestAssociation);
            }
            if (AuthorizeThread)
            {
                var isPrincipalSet = WebApiUtils.Authenticate(actionContext.Request);

                // With AllowAuthorizeToFail set, an unauthenticated request continues; the guard
                // above ensures ValidatePermission is off then, so the method returns true.
                if (!isPrincipalSet && !AllowAuthorizeToFail)
                {
                    throw new WebApiException(ErrorDefinition.General.UnableToAuthenticate.ToError());
                }
                
                if (ValidatePermission)
                {
                    // An action that asks for permission checks but declares no permissions is
                    // treated as a setup error and throws rather than deciding access.
                    if (_requiredPermissions == null || _requiredPermissions.Count == 0)
                    {
                        var controllerFullName = WebApiUtils.GetControllerFullName(actionContext);
                        throw new Exception("Controller set to ValidatePermission but has no permissions defined: "
                             + controllerFullName + " / " + actionContext.ActionDescriptor.ActionName);
                    }
                    if (!HasAnyAccess(actionContext))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private static void VerifyCompositeKeys(HttpActionContext actionContext, bool validateLowestAssociation)
        {
            // Query pairs are written into the route data's own Values only when the key is
            // absent, so a route value wins over a query value with the same name, and for a
            // repeated query key the first one is kept.
            var values = actionContext.Request.GetRouteData().Values;
            foreach (var queryStringPair in actionContext.Request.GetQueryNameValuePairs())
            {
                if (!values.ContainsKey(queryStringPair.Key)) values.Add(queryStringPair.Key, queryStringPair.Value);
            }

            var compositeValues = BuildCompositeKeyDictionary(values);

            // IsCompositeKeyValid returns null for a valid combination and a message otherwise;
            // with no id values nothing is validated.
            string result = compositeValues.Count > 0 
                ? ServiceLocator<IEntityServices>.Instance.IsCompositeKeyValid(compositeValues, validateLowestAssociation)
                : null;

            if (result != null)
            {
                // The error lists every merged value whose name ends in id, for example
                // "customerId: 5,siteId: 7," with a trailing comma.
                var compositeInputValues = ConvertDictionaryToString(values);
                throw new WebApiException(ErrorDefinition.General.CompositeKeyValidationError.ToError(compositeInputValues, result));
            }
        }

        private bool HasAnyAccess(HttpActionContext actionContext)
        {
            // With no current principal there are no role assignments to check, so access is
            // denied.
            var principal = CymeVikPrincipal.Current;
            if (principal == null)
            {
                return false;
            }
            var significantEntityKey = GetSignificantEntityKey(actionContext);
            var callingSubjectId = principal.SecurityContext.SubjectId;
            var callingUserId = principal.UserId;
            var sessionStartTime = principal.Session.StartTime;
            var assignments = RoleToPermissionMapper.Convert(principal.SecurityContext.RoleAssignments);

            return HasAnyAccessInternal(_requiredPermissions, assignments, significantEntityKey, callingSubjectId, callingUserId, sessionStartTime);
        }

        internal static bool HasAnyAccessInternal(IList<Permission> requiredPermissions, 
                                                    IList<UserPermissionAssignment> assignments, 
                                                    SignificantEntityKey significantEntityKey, 
                                                    int? callingSubjectId, 
                                                    int callingUserId, 
                                                    DateTime sessionStartTime)
        {
            // Access is an OR: the first required permission that any assignment grants ends the
            // search with true; an empty list gives false.
            foreach (var requiredPermission in requiredPermissions)
            {
                bool hasPermission = assignments.Any(assignment => assignment.HasPermission(requiredPermission, significantEntityKey, callingSubjectId, callingUserId, sessionStartTime));

                if (hasPermission)
                {
                    return true;
                }
            }
            return false;
        }

        private static SignificantEntityKey GetSignificantEntityKey(HttpActionContext actionContext)
        {
            // Model properties are read only for methods that carry a request body; a model
            // argument on GET is never reflected.
            var isPostWithModel = HttpMethodWithModel(actionContext.Request.Method);
            var arguments = actionContext.ActionArguments;
            var significantEntityKey = new SignificantEntityKey();
            var dictionary = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            foreach (var pair in arguments)
            {
                // Scalar arguments count only when named exactly customerId, projectId, siteId,
                // subjectId or userId and holding a boxed int; they are stored in a
                // case-insensitive dictionary and applied after the loop.
                if (IsSecurityField(pair.Key) && pair.Value is int)
                {
                    dictionary.Add(pair.Key, Convert.ToInt32(pair.Value));
                }
                else if (isPostWithModel && pair.Value?.GetType().IsClass == true)
                {
                    // Each class-typed argument is probed by reflection: a value found replaces
                    // what earlier arguments set, while a missing property or null keeps it.
                    // CustomerId falls back to PrimaryCustomerId. A property whose type is not int
                    // or int? makes the cast throw.
                    significantEntityKey.CustomerId = (int?)GetPropertyValue(pair.Value, "CustomerId")
                                                      ?? (int?)GetPropertyValue(pair.Value, "PrimaryCustomerId")
                                                      ?? significantEntityKey.CustomerId;
                    significantEntityKey.ProjectId = (int?)GetPropertyValue(pair.Value, "ProjectId") ?? significantEntityKey.ProjectId;
                    significantEntityKey.SiteId = (int?)GetPropertyValue(pair.Value, "SiteId") ?? significantEntityKey.SiteId;
                    significantEntityKey.SubjectId = (int?)GetPropertyValue(pair.Value, "SubjectId") ?? significantEntityKey.SubjectId;
                    significantEntityKey.UserId = (int?)GetPropertyValue(pair.Value, "UserId") ?? significantEntityKey.UserId;
                }
            }
            // Applied last so scalar arguments win: a PUT with siteId = 3 and a model whose SiteId
            // is 9 ends with SiteId 3.
            AddModelValuesToSignificantEntityKey(significantEntityKey, dictionary);
            return significantEntityKey;
        }

        private static void AddModelValuesToSignificantEntityKey(SignificantEntityKey significantEntityKey,
                                                                    IDictionary<string, int> dictionary)
        {
            // These PascalCase lookups match the camelCase keys added earlier because the
            // dictionary uses OrdinalIgnoreCase.
            if (dictionary.ContainsKey("CustomerId"))
            {
                significantEntityKey.CustomerId = dictionary["CustomerId"];
            }
            if (dictionary.ContainsKey("ProjectId"))
            {
                significantEntityKey.ProjectId = dictionary["ProjectId"];
            }
            if (dictionary.ContainsKey("SiteId"))
            {
                significantEntityKey.SiteId = dictionary["SiteId"];
            }
            if (dictionary.ContainsKey("SubjectId"))
            {
                significantEntityKey.SubjectId = dictionary["SubjectId"];
            }
            if (dictionary.ContainsKey("UserId"))
            {
                significantEntityKey.UserId = dictionary["UserId"];
            }
        }

        private static bool HttpMethodWithModel(HttpMethod method)
        {
            // PATCH is compared by its method string, which is case-sensitive.
            return method == HttpMethod.Post || method.Method == "PATCH" || method == HttpMethod.Put;
        }

        private static bool IsSecurityField(string fieldName)
        {
            // Case-sensitive comparison: an argument named CustomerId or siteid is not treated as
            // a security field.
            return fieldName == "customerId" ||
                   fieldName == "projectId" ||
                   fieldName == "siteId" ||
                   fieldName == "subjectId" ||
                   fieldName == "userId";
        }

        private static object GetPropertyValue(object source, string propertyName)
        {
            // Looks up a public instance property by exact name; a missing property yields null
            // instead of throwing.
            return source.GetType().GetProperty(propertyName)?.GetValue(source, null);
        }

        private static IDictionary<string, int?> BuildCompositeKeyDictionary(IDictionary<string, object> values)
        {
            var entities = new Dictionary<string, int?>(StringComparer.OrdinalIgnoreCase);

            foreach (var pair in values)
            {
                var name = pair.Key;

                // Any key ending in id, in any case, is treated as an entity id, so a name like
                // "paid" is included too; values that do not convert to int become null entries.
                if (name.EndsWith("id", StringComparison.OrdinalIgnoreCase))
                {

                    // Only the exact lowercase name id is rejected; Id or ID pass through as
                    // entries.
                    if (name == "id")
                    {
                        throw new Exception("Cannot have a route parameter parameter named 'id'.");
                    }
                    // defaults in the constructor have fileId and documentId to null, so they always exist
                    // don't add them to the dictionary if null, since they should be ignored
                    if ((name == "fileId" || name == "documentId") && pair.Value == null)
                    {
                        continue;
                    }
                    // The dictionary ignores case, so two keys differing only in case, such as
                    // siteId and SiteId, make Add throw.
                    entities.Add(name, ActionContextUtils.ConvertToNullableInt(pair.Value));
                }
            }
            return entities;
        }


        /// <summary>
        /// Uses the same id-suffix rule as BuildCompositeKeyDictionary but keeps the raw values, so
        /// null or unconvertible values still show in the message.
        /// </summary>
        private static string ConvertDictionaryToString(IDictionary<string, object> values)
        {
            var result = "";
            foreach (var pair in values)
            {
                var name = pair.Key;

                if (name.EndsWith("id", StringComparison.OrdinalIgnoreCase))
                {
                    result += String.Format("{0}: {1},", name, pair.Value);
                }
            }
            return result;
        }
    }
}
