/*
 * Wraps PortalDAO for portal lookup, saving, deletion and export. Update optionally runs
 * PortalValidator and then saves inside a SqlContext built over the caller's context. When a new
 * portal is saved, Update clears that project's entry in ProjectValueCache. Export writes the
 * portal through PortalExporter into a temporary file stream and returns that stream.
 */
using CymeVik.Business.Config;
using CymeVik.Business.Data.Dao.Portals;
using CymeVik.Business.ImportExport.Portals;
using CymeVik.Business.Portals;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Data.Core;
using System.Collections.Generic;
using System.IO;

namespace CymeVik.Business.Services.Impl
{
	public class PortalServices : IPortalServices
	{
		public void Update(Portal portal, bool validate = true, SqlContext context = null)
		{
			// Captured before Save so that the cache decision below reflects whether the portal
			// was new before it was saved.
			var isInsert = portal.IsInsert();
			using (var localContext = new SqlContext(context))
			{
				ValidatePortal(portal, validate, localContext);
				PortalDAO.Save(portal, localContext);
			}

			if (isInsert)
			{
				// Runs only for inserts, after the local context has been disposed.
				ProjectValueCache.ClearValue(portal.ProjectId);
			}
		}

		public void Delete(int portalId)
		{
			// Passes a null context, so the delete is not tied to any caller's context.
			PortalDAO.Delete(portalId, null);
		}

		public int? GetPortalIdForSiteOrDefault(int projectId, int siteId, SqlContext context = null)
		{
			return PortalDAO.GetPortalIdForSiteOrDefault(projectId, siteId, context);
		}

		public Portal GetPortalForSiteOrDefault(int projectId, int siteId, SqlContext context = null)
		{
			// Returns null when the DAO finds no portal id. Otherwise the portal is loaded with
			// includeBrokenReferences set to false.
			var portalId = PortalDAO.GetPortalIdForSiteOrDefault(projectId, siteId, context);
			if (portalId == null)
			{
				return null;
			}

			return Get(portalId.Value, false, context);
		}

		public Stream Export(int portalId)
		{
			var exporter = new PortalExporter(portalId);
			// The stream is created in the configured physical temp directory. This method returns
			// it without closing it, so the caller is responsible for disposing it.
			var stream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
			exporter.Export(stream);
			return stream;
		}

		public List<Portal> GetList(int projectId)
		{
			return PortalDAO.GetListByProjectId(projectId);
		}

		public Portal Get(int portalId, bool includeBrokenReferences = false, SqlContext context = null)
		{
			return PortalDAO.GetById(portalId, includeBrokenReferences, context);
		}

		public Portal Get(int projectId, string portalName, SqlContext context = null)
		{
			return PortalDAO.GetByName(projectId, portalName, context);
		}

		public Portal GetByFqdn(string fqdn, SqlContext context = null)
		{
			return PortalDAO.GetByFqdn(fqdn, context);
		}

		public Portal GetByCode(string code, SqlContext context = null)
		{
			return PortalDAO.GetByCode(code, context);
		}

		public int? GetDefaultPortalId(int projectId, SqlContext context)
		{
			return PortalDAO.GetDefaultPortalId(projectId, context);
		}
		
		private static void ValidatePortal(Portal portal, bool validate, SqlContext context)
		{
			// When validate is false, PortalValidator is skipped entirely and Update saves without
			// any checks.
			if (!validate)
			{
				return;
			}

			var validator = new PortalValidator();
			var errors = validator.Validate(portal, context);
			if (errors.Count > 0)
			{
				throw new WebApiException(errors);
			}
		}
	}
}
