/*
 * Returns a metadata model for an entity type named in the URL. It builds the matching business
 * metadata class by name from the business assembly. Three types are open to anyone; any other
 * type requires an authenticated request.
 */
using System.Collections.Generic;
using CymeVik.Business.Metadata.Utils;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Utils;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers.PortalApi
{
	[RouteBase("api")]
	public class ApiMetadataController : ApiController
	{
		/// <summary>
		/// Comparison ignores case, so "Portal" or "PORTALPAGE" are also public.
		/// </summary>
		private static readonly HashSet<string> PublicWhitelist = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase) { "account", "portal", "portalPage" };

		// GET: metadata/{entityType}
		[Route("metadata/{entityType}")]
		[CymeVikAuthorize(AuthorizeThread = false, Secure = false, Validate = false)]
		public object Get(string entityType)
		{
			// Authentication is attempted only for types outside the public list.
			if (!PublicWhitelist.Contains(entityType) && !WebApiUtils.Authenticate(Request))
				throw new WebApiException(ErrorDefinition.Legacy.Unauthorized.ToError());

			return GetInstance(entityType);
		}


		private static object GetInstance(string entityType)
		{
			var businessObject = GetBusinessObject(entityType);
			// MetadataUtils.CreateModel turns the metadata instance into the object that is
			// serialized back.
			return MetadataUtils.CreateModel(businessObject);
		}


		private static object GetBusinessObject(string entityType)
		{
			// Example: "account" resolves to CymeVik.Business.Metadata.accountMetadata, created
			// ignoring case.
			var businessClass = "CymeVik.Business.Metadata." + entityType + "Metadata";
			// With ignoreCase set, CreateInstance returns null when no type of that name exists,
			// and that null becomes a not-found error.
			var instance = Assemblies.Business.CreateInstance(businessClass, true);

			if (instance == null)
				throw new WebApiException(ErrorDefinition.Legacy.ResourceNotFound.ToError());

			return instance;
		}
	}
}
