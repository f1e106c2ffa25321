using CymeVik.Business.Portals;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Core;
using System.Collections.Generic;
using System.IO;

namespace CymeVik.Business.Services
{
  /// <summary>
  /// Portal operations within a project.
  /// </summary>
  public interface IPortalServices
  {
    /// <summary>
    /// Deletes a portal by its id.
    /// </summary>
    void Delete(int portalId);
    /// <summary>
    /// Exports a portal as a Stream. The caller owns the stream and must dispose of it.
    /// </summary>
    Stream Export(int portalId);

    /// <summary>
    /// Gets a portal by its portal id.
    /// </summary>
    /// <param name="portalId">The portal id to search for.</param>
    /// <param name="includeBrokenReferences">True to include broken references (i.e. the referenced page or report was deleted or is gone), or false to filter those out.</param>
    /// <param name="context">The SqlContext to work under.</param>
    Portal Get(int portalId, bool includeBrokenReferences = false, SqlContext context = null);

    /// <summary>
    /// Gets a portal by its portal name.
    /// </summary>
    /// <param name="projectId">The project id to search in.</param>
    /// <param name="portalName">The name of the portal you're looking for.</param>
    Portal Get(int projectId, string portalName, SqlContext context = null);
    
    /// <summary>
    /// Gets a portal by its code.
    /// </summary>
    /// <param name="code">The portal code to search for, case insensitive.</param>
    /// <param name="context">The SqlContext to work under.</param>
    Portal GetByCode(string code, SqlContext context = null);

    /// <summary>
    /// Gets a portal by its fully qualified domain name.
    /// </summary>
    /// <param name="fqdn">The fqdn to search for.</param>
    /// <param name="context">The SqlContext to work under.</param>
    Portal GetByFqdn(string fqdn, SqlContext context = null);

    /// <summary>
    /// Gets the default portal id for the given project
    /// </summary>
    /// <param name="projectId">The project id to check.</param>
    /// <param name="context">The SqlContext to work under.</param>
    /// <returns>Null or a portal id.</returns>
    int? GetDefaultPortalId(int projectId, SqlContext context = null);

    /// <summary>
    /// Gets a list of all portals (including invalid ones) in a project.
    /// </summary>
    /// <param name="projectId">The project id to search for.</param>
    List<Portal> GetList(int projectId);

    /// <summary>
    /// Imports a portal file into a project as a new portal with the given site, code and name.
    /// </summary>
    /// <returns>The import's errors; none when the portal was imported.</returns>
    IList<ValidationMessage> Import(int customerId, int userId, int projectId, int siteId, string code, string newName, Stream stream, string fileName);

    /// <summary>
    /// Gets the portal associated with the site.
    /// </summary>
    /// <param name="projectId">The project id.</param>
    /// <param name="siteId">The site id, can be null.</param>
    /// <param name="context">The SqlContext to work under.</param>
    /// <returns>A portal or null.</returns>
    Portal GetPortalForSiteOrDefault(int projectId, int siteId, SqlContext context = null);

    /// <summary>
    /// Gets the portalid associated with the site.
    /// </summary>
    /// <param name="projectId">The project id.</param>
    /// <param name="siteId">The site id, can be null.</param>
    /// <param name="context">The SqlContext to work under.</param>
    /// <returns>Null if a portal it not found, or the portalid matching the query.</returns>
    int? GetPortalIdForSiteOrDefault(int projectId, int siteId, SqlContext context = null);

    /// <summary>
    /// Inserts or updates a portal object.
    /// </summary>
    /// <param name="portal">The portal object to save.</param>
    /// <param name="context">The SqlContext to work under.</param>
    void Update(Portal portal, bool validate = true, SqlContext context = null);
  }
}
