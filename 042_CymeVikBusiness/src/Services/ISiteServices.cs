/*
 * Declares site operations per customer or project: get by id or by code, list, update and delete.
 * It also lists project sites with no portal, given a nullable portalIdToIgnore.
 */
using System.Collections.Generic;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Services
{
	public interface ISiteServices
	{
		void Delete(int customerId, int siteId);

		Site Get(int siteId);

		Site GetByCode(int customerId, string code);

		List<Site> GetSites(int customerId);

		IEnumerable<Site> GetProjectSites(int projectId);

		IList<IEntity> GetProjectSitesWithNoPortal(int projectId, int? portalIdToIgnore);

		void Update(int updatingUserId, Site site);
	}
}
