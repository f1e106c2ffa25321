/*
 * Exposes site lookup, listing, deletion and saving by forwarding to SiteDAO. Update assigns a new
 * GlobalId when a site is being inserted, records the updating user on every save, and then saves.
 */
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Core;
using System;
using System.Collections.Generic;

namespace CymeVik.Business.Services.Impl
{
	public class SiteServices : ISiteServices
	{
		public Site Get(int siteId)
		{
			return SiteDAO.GetByKey(siteId);
		}

		public void Delete(int customerId, int siteId)
		{
			SiteDAO.Delete(siteId);
		}
		
		public List<Site> GetSites(int customerId)
		{
			return SiteDAO.GetList(customerId);
		}

		public Site GetByCode(int customerId, string code)
		{
			return SiteDAO.GetByCode(customerId, code);
		}

		public IEnumerable<Site> GetProjectSites(int projectId)
		{
			return SiteDAO.GetProjectSites(projectId);
		}

		public IList<IEntity> GetProjectSitesWithNoPortal(int projectId, int? portalIdToIgnore)
		{
			return SiteDAO.GetProjectSitesWithNoPortal(projectId, portalIdToIgnore);
		}

		public void Update(int updatingUserId, Site site)
		{
			if(site.IsInsert())
			{
				// Only new sites receive a GUID, so an existing site keeps its GlobalId across
				// updates.
				site.GlobalId = Guid.NewGuid();
			}

			// Set on every save, whether insert or update, before SiteDAO.Save.
			site.LastUpdateUserId = updatingUserId;
			SiteDAO.Save(site);
		}
	}
}
