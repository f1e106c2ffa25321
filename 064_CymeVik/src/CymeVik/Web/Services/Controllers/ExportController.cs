/*
 * Serves download endpoints that turn a portal, a single variable group, every variable group of a
 * category or a whole project into a file attachment. Each action builds or fetches a stream,
 * usually an XML document saved into a temporary file stream, and passes it with a file name to
 * CreateResponse, which rewinds it and sets the attachment headers. Project export first records a
 * user activity entry, then ExportProjectToStream chooses the format from the requested type and
 * sets the file extension to match.
 */
using CymeVik.Business.Config;
using CymeVik.Business.ImportExport.Projects;
using CymeVik.Business.ImportExport.Raw;
using CymeVik.Business.ImportExport.VariableGroups;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Http;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using CymeVik.Web.UI.Security;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers
{
	public class ExportController : ApiController
	{
		[CymeVikAuthorize(CymeVikRole.DataExportUser)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/export")]
		public HttpResponseMessage GetPortalExport(int customerId, int projectId, int portalId)
		{
			var portalServices = ServiceLocator<IPortalServices>.Instance;
			var portal = portalServices.Get(portalId);
			// The portal is loaded separately only so its name can form the download file name.
			var portalStream = portalServices.Export(portalId);

			return CreateResponse(portalStream, portal.Name + ".xml");
		}

		[CymeVikAuthorize(CymeVikRole.DataExportUser)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/variableGroups/{variableGroupIdentity:int}/export")]
		public HttpResponseMessage GetVariableGroupExport(int customerId, int projectId, int variableGroupIdentity)
		{
			var variableGroup = VariableGroupManager.SelectWithChildData(-1, (Identity)variableGroupIdentity);

			var document = VariableGroupExporter.Export(variableGroup);
			var stream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);

			// Save leaves the stream positioned at its end; CreateResponse seeks back to the
			// start, otherwise the response body would be empty.
			document.Save(stream);

			return CreateResponse(stream, variableGroup.VariableGroupName + ".xml");
		}

		[CymeVikAuthorize(CymeVikRole.DataExportUser)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/variableGroups/{category}/export")]
		public HttpResponseMessage GetVariableGroupExport(int customerId, int projectId, VariableGroupCategory category)
		{
			// The exporter is built for the current user and route customer and gathers all groups
			// of the category within the project.
			var document = new VariableGroupExporter(CymeVikPrincipal.Current.UserId, customerId).Export(projectId, category);
			var stream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);

			document.Save(stream);

			// The file name comes from the enum member's name, so a category named Demographics
			// downloads as "Demographics.xml".
			return CreateResponse(stream, category.ToString() + ".xml");
		}

		[CymeVikAuthorize(CymeVikRole.DataExportUser)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/export")]
		public HttpResponseMessage PostProjectExport(int customerId, int projectId, ExportParametersModel model)
		{
			var userId = CymeVikPrincipal.Current.UserId;

			//Log Activity
			var activityType = $"Application Project Export ({model.Type})";
			// The activity is recorded before the export runs, so it is logged even if the export
			// then throws.
			ServiceLocator<ISystemServices>.Instance.RecordUserActivity(userId, customerId, projectId, activityType);

			var stream = ExportProjectToStream(userId, customerId, projectId, model.Type, out string fileName);
			return CreateResponse(stream, fileName);
		}

		/// <summary>
		/// Matching is case-insensitive through ToLower, and a null type becomes empty, so an
		/// omitted type produces the XML export.
		/// </summary>
		private static Stream ExportProjectToStream(int userId, int customerId, int projectId, string type, out string fileName)
		{
			var principal = CymeVikPrincipal.Current;
			var projectServices = ServiceLocator<IProjectServices>.Instance;
			var projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
			// Default name for the XML case; the data dictionary and raw cases overwrite it with
			// their own extension.
			fileName = projectValue.Name + ".xml";
			Stream stream = null;
			type = type ?? "";

			switch (type.ToLower())
			{
				case (""):
				case ("xml"):
					{
						var document = ProjectExporter.Export(principal.UserId, customerId, projectId);
						stream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
						document.Save(stream);
						break;
					}
				case ("datadictionary"):
					{
						stream = projectServices.GetDataDictionary(projectId, projectValue.AllowDoubleDataEntry);
						fileName = projectValue.Name + ".xlsx";
						break;
					}
				case ("raw"):
					{
						var encrypt = ApplicationContext.CymeVikSettings.EncryptRawExport;
						stream = new RawExporter(userId, customerId, projectId).ExportToTempFile(encrypt);
						// For a project named Trial this gives "Trial.stx" when raw exports are
						// encrypted and "Trial.stx.zip" when they are not.
						fileName = projectValue.Name + ".stx";
						if (!encrypt)
						{
							fileName += ".zip";
						}
						break;
					}
			}
			return stream;
		}

		/// <summary>
		/// The name is sanitized before it goes into the Content-Disposition header, and the media
		/// type is derived from its extension, so the extension chosen earlier decides the content
		/// type. Seek requires a seekable stream.
		/// </summary>
		private HttpResponseMessage CreateResponse(Stream stream, string fileName)
		{
			fileName = FileUtils.SanitizeFileName(fileName);
			stream.Seek(0, SeekOrigin.Begin);

			var response = Request.CreateResponse(HttpStatusCode.OK);

			response.Content = new StreamContent(stream);
			response.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment");
			response.Content.Headers.ContentDisposition.FileName = fileName;
			response.Content.Headers.ContentType = new MediaTypeHeaderValue(HttpUtils.GetMediaType(fileName));

			return response;
		}
	}
}
