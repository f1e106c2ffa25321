/*
 * Forwards site lookups, listing and deletion to SiteDAO. Update prepares a site before saving it:
 * a site being inserted gets a fresh GlobalId, and every saved site is stamped with the updating
 * user.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services.Impl
{
  public class SiteServices : ISiteServices
  {
    #region ISiteServices Members

    public Site Get(int siteId)
    {
      return SiteDAO.GetByKey(siteId);
    }

    public void Delete(int customerId, int siteId)
    {
      SiteDAO.Delete(siteId, null);
    }

    public IList<Site> GetSites(int customerId)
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

    public IList<int> GetProjectSiteIds(int projectId, SqlContext context)
    {
      return SiteDAO.GetSiteIds(projectId, context);
    }

    public IList<IEntity> GetProjectSitesWithNoPortal(int projectId, int? portalIdToIgnore)
    {
      return SiteDAO.GetProjectSitesWithNoPortal(projectId, portalIdToIgnore);
    }

    /// <summary>
    /// A Guid is generated only for inserts, so an existing site keeps the GlobalId it already has.
    /// </summary>
    public void Update(int updatingUserId, Site site)
    {
      if (site.IsInsert())
      {
        site.GlobalId = Guid.NewGuid();
      }

      site.LastUpdateUserId = updatingUserId;
      SiteDAO.Save(site);
    }

    #endregion
  }
}
