using CymeVik.Business.Security;
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Core;
using System.Collections.Generic;

namespace CymeVik.Business.Services
{
  /// <summary>
  /// Site operations.
  /// </summary>
  public interface ISiteServices
  {
    /// <summary>
    /// Takes the customer id together with the site.
    /// </summary>
    void Delete(int customerId, int siteId);

    /// <summary>
    /// Gets a site entity by id.
    /// </summary>
    /// <param name="siteId">The site id.</param>
    /// <returns>A site or null</returns>
    Site Get(int siteId);

    /// <summary>
    /// Gets a site by code.
    /// </summary>
    /// <param name="customerId">The customer id.</param>
    /// <param name="code">The site code.</param>
    /// <returns>A site or null.</returns>
    Site GetByCode(int customerId, string code);

    /// <summary>
    /// Gets all of the sites that a CUSTOMER owns (across projects).
    /// </summary>
    /// <param name="customerId">Customer id.</param>
    /// <returns>A list of all of the sites.</returns>
    IList<Site> GetSites(int customerId);

    /// <summary>
    /// Gets all the sites for a specific project.
    /// </summary>
    /// <param name="projectId">The project to search for.</param>
    /// <returns>A list of sites.</returns>
    IEnumerable<Site> GetProjectSites(int projectId);

    /// <summary>
    /// Retrieves a list of site ids for a project.
    /// </summary>
    /// <param name="projectId">The requested project's id.</param>
    /// <param name="context">An optional SqlContext</param>
    /// <returns>A list of site ids.</returns>
    IList<int> GetProjectSiteIds(int projectId, SqlContext context);

    /// <summary>
    /// Gets the project sites with names that haven't been used (only used by webportal)
    /// </summary>
    /// <param name="projectId">The project to use</param>
    /// <param name="portalIdToIgnore">The portal id that's available</param>
    IList<IEntity> GetProjectSitesWithNoPortal(int projectId, int? portalIdToIgnore);

    /// <summary>
    /// Inserts a new site or updates an old site.
    /// </summary>
    /// <param name="updatingUserId">The user that is updating the entity, can be null if the app is doing it behind the scenes</param>
    /// <param name="site">The site entity to save</param>
    void Update(int updatingUserId, Site site);
  }
}
