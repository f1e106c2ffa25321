using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Web.Http;
using CymeVik.Business.Metadata.Utils;
using CymeVik.Common.Core;
using static CymeVik.Common.Core.Assemblies;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.Services.Controllers
{
    public class MetadataController : ApiController
    {
        // We don't care about controller case.
        private static readonly HashSet<string> PublicWhitelist = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { "account", "portal", "portalPage" };

        /// <summary>
        /// Get model metadata for Angular clients
        /// </summary>
        /// <remarks>
        /// Returns metadata for a given Cymevik entity.
        /// (Expand table below for more info.)
        /// </remarks>
        /// <param name="entityType" example="EncounterGroupOption">model type name to retrieve metadata for.  Examples: EncounterGroupOption, EncounterGroupOptionModel</param>
        [Route("metadata/{entityType}")]
        [CymeVikAuthorize(AuthorizeThread = false, Secure = false, Validate = false)]
        public ETagResponseMessage<SortedDictionary<string, PropertyMetadataModel>> Get(string entityType)
        {
            // Even account Portal pages require [listed] authentication. (Init pages is public; those that aren't listed;
            // in which case, you're done.) Add PublicWhitelist entity only if needed on listed pages.
            if (!PublicWhitelist.Contains(entityType) && !WebApiUtils.Authenticate(Request))
                throw new WebApiException(ErrorDefinition.Legacy.Unauthorized.ToError());

            var fileDate = File.GetCreationTime(Assembly.GetExecutingAssembly().Location);

            var response = new ETagResponseMessage<SortedDictionary<string, PropertyMetadataModel>>(Request, fileDate);
            if (response.Expired)
            {
                var instance = GetInstance(entityType);

                response.SetData(instance);
            }

            return response;
        }

        private static SortedDictionary<string, PropertyMetadataModel> GetInstance(string entityType)
        {
            object instance = GetBusinessObject(entityType);
            return MetadataUtils.CreateModel(instance);
        }

        private static object GetBusinessObject(string entityType)
        {
            var modelTypeName = entityType.EndsWith("Model")
                ? "CymeVik.Web.Services.Controllers.Stxapi.Models.Metadata." + entityType + "Metadata"
                : "CymeVik.Web.Services.Controllers.Stxapi.Models.Metadata." + entityType + "ModelMetadata";
            var modelType = Type.GetType(modelTypeName, false, true);
            if (modelType != null)
            {
                var modelMetadataInstance = Activator.CreateInstance(modelType);
                if (modelMetadataInstance != null)
                    return modelMetadataInstance;
            }

            if (entityType.EndsWith("Model"))
                entityType = entityType.Substring(0, entityType.LastIndexOf("Model", StringComparison.Ordinal)); // Remove the ending 'Model' from the model name if it exists.

            var businessObjectTypeName = "CymeVik.Business.Metadata." + entityType + "Metadata";
            
            var businessObjectInstance = Assemblies.Business.CreateInstance(businessObjectTypeName, true);
            if (businessObjectInstance == null)
                throw new WebApiException(ErrorDefinition.Legacy.ResourceNotFound.ToError());

            return businessObjectInstance;
        }
    }
}
