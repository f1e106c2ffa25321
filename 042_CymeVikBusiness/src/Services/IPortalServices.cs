/*
 * Declares portal operations: export as a Stream; look up by id, by project and name, by code or
 * by fqdn; do per-site lookups named OrDefault; list, update and delete. Most lookups accept an
 * optional SqlContext.
 */
using System.Collections.Generic;
using System.IO;
using CymeVik.Business.Portals;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
	public interface IPortalServices
	{
		void Delete(int portalId);

		Stream Export(int portalId);

		/// <summary>
		/// includeBrokenReferences defaults to false.
		/// </summary>
		Portal Get(int portalId, bool includeBrokenReferences = false, SqlContext context = null);

		Portal Get(int projectId, string portalName, SqlContext context = null);

		Portal GetByCode(string code, SqlContext context = null);

		Portal GetByFqdn(string fqdn, SqlContext context = null);

		int? GetDefaultPortalId(int projectId, SqlContext context = null);

		List<Portal> GetList(int projectId);

		Portal GetPortalForSiteOrDefault(int projectId, int siteId, SqlContext context = null);

		int? GetPortalIdForSiteOrDefault(int projectId, int siteId, SqlContext context = null);

		/// <summary>
		/// validate defaults to true, so callers pass false explicitly to change that.
		/// </summary>
		void Update(Portal portal, bool validate = true, SqlContext context = null);
	}
}
