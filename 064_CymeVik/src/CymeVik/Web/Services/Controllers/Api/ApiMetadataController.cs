using CymeVik.Business.Metadata.Utils;
using static CymeVik.Common.Core.Assemblies;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Utils;
using System;
using System.Collections.Generic;

namespace CymeVik.Web.Services.Controllers.Api
{
    /// <summary>
    /// API metadata methods.
    /// </summary>
    [RouteBase("api")]
    public class ApiMetadataController : System.Web.Http.ApiController
    {
        /// <summary>
        /// Gets the metadata.
        /// </summary>
        /// <param name="entityType">Type of the entity.</param>
        /// <returns></returns>
        [System.Web.Http.Route("metadata/{entityType}")]
        [CymeVikAuthorize(new UserRole[] { }, Validate = false, Secure = false)]
        public object Get(string entityType)
        {
            // Whitelisted types are compared case-insensitively and served without a user. Every
            // other type needs Authenticate, because the attribute skips validation.
            if (!PublicWhitelist.Contains(entityType) && !WebApiUtils.Authenticate(this.Request))
            {
                throw new WebApiException(CymeVik.Common.Core.Errors.ErrorDefinition.Legacy.Unauthorized.ToError());
            }

            return GetInstance(entityType);
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <param name="entityType">Type of the entity.</param>
        /// <returns></returns>
        /// <exception cref="WebApiException">Resource Not Found</exception>
        private static object GetInstance(string entityType)
        {
            var obj = GetBusinessObject(entityType);
            return MetadataUtils.CreateModel(obj);
        }

        /// <summary>
        /// Gets the business object.
        /// </summary>
        /// <param name="entityType">Type of the entity.</param>
        /// <returns></returns>
        /// <exception cref="WebApiException">Resource Not Found</exception>
        private static object GetBusinessObject(string entityType)
        {
            // The segment is spliced into a type name, so "account" gives
            // "CymeVik.Business.Metadata.accountMetadata". CreateInstance is called with
            // ignoreCase true, which resolves that casing.
            var fullName = string.Format("CymeVik.Business.Metadata.{0}Metadata", entityType);
            var obj = CymeVik.Common.Core.Assemblies.Business.CreateInstance(fullName, true);

            // CreateInstance returns null for a name with no matching type, and that becomes
            // ResourceNotFound.
            if (obj == null)
            {
                throw new WebApiException(CymeVik.Common.Core.Errors.ErrorDefinition.Legacy.ResourceNotFound.ToError());
            }
            return obj;
        }

        /// <summary>
        /// The public whitelist
        /// </summary>
        private static readonly HashSet<string> PublicWhitelist = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "account",
            "portal",
            "portalPage"
        };

    }
}
