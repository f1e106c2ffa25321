using System;
using System.Net.Http;
using System.Reflection;
using System.Web.Http.Filters;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Core
{
    /// <summary>
    /// Ensures that an outbound response from the WebAPI does not cross into different projects.
    /// </summary>
    /// <remarks>
    /// A consumer of the WebAPI could navigate to any URL to inspect the JSON content if the object contains ProjectId property.
    /// This ensures that when a request is run, and response should be validated to ensure that no other ProjectId value exists that is different than the Authorized Project.
    /// This filter should only be used at the largest scale, possibly at the Controller level.
    /// </remarks>
    public class AuthorizedProjectOutputVerificationFilter : ActionFilterAttribute
    {
        public override void OnActionExecuted(HttpActionExecutedContext context)
        {
            // Only object responses that are still waiting to be serialized are checked; other
            // content passes through unchecked.
            if (!(context.Response?.Content is ObjectContent objectContent))
            {
                return;
            }

            // Without a session or an authorized project there is nothing to compare against, so
            // the response passes.
            int? authorizedProjectId = CymeVikPrincipal.Current?.Session?.AuthorizedProjectId;
            if (!authorizedProjectId.HasValue)
            {
                return;
            }

            // Only the top-level object is inspected, so project ids inside collections or nested
            // objects are not checked.
            ThrowIfHasUnauthorizedProjectId(authorizedProjectId.Value, objectContent.ObjectType, objectContent.Value);
        }

        /// <summary>
        /// Looks for a specific property that is assumed to be equal a "compliant" project id and throws if the value is different
        /// </summary>
        /// <param name="projectId">*compliant* Project Id</param>
        /// <param name="type">Object Type to evaluate</param>
        /// <param name="content">Value of the object</param>
        internal static void ThrowIfHasUnauthorizedProjectId(int projectId, Type type, object content)
        {
            var isProjectInClassName = IsProjectInClassName(type);
            PropertyInfo projectIdProperty = null;
            // A ProjectId property is used first; Id is only used when the type name contains
            // "Project", which is a case-sensitive match.
            PropertyInfo projectProperty = type.GetProperty("ProjectId", BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
            PropertyInfo idProperty = type.GetProperty("Id", BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
            if (projectProperty != null)
            {
                projectIdProperty = projectProperty;
            }
            else if (isProjectInClassName && idProperty != null)
            {
                projectIdProperty = idProperty;
            }

            if (projectIdProperty != null)
            {
                ThrowIfProjectIdValueUnauthorized(projectId, projectIdProperty, type, content);
            }
        }

        private static void ThrowIfProjectIdValueUnauthorized(int projectId, PropertyInfo property, Type type, object content)
        {
            object value = content == null ? null : property.GetValue(content);
            // Only int values are compared; a null int?, or any other type, is skipped.
            if (value is int contentProjectId)
            {
                if (contentProjectId != projectId)
                {
                    // Throws a general Exception, which fails the response rather than sending
                    // another project's data.
                    throw new Exception($"Object {type.Name} has a value for {property.Name} ({contentProjectId}) that is different than the authorized Project Id {projectId}.");
                }
            }
        }

        private static bool IsProjectIdProperty(PropertyInfo property, bool nameHasProject)
        {
            return string.Equals(property.Name, "ProjectId", StringComparison.OrdinalIgnoreCase) || (nameHasProject && string.Equals(property.Name, "Id", StringComparison.OrdinalIgnoreCase));
        }

        internal static bool IsProjectInClassName(Type objectType)
        {
            return objectType.Name.Contains("Project");
        }
    }
}
