using CymeVik.Business.Portals;
using CymeVik.Data.Core;
using System.Collections.Generic;

namespace CymeVik.Business.Services
{
  /// <summary>
  /// Portal page operations. Page type, code and path each identify a page within a portal.
  /// </summary>
  public interface IPortalPageServices
  {
    /// <summary>
    /// Deletes a page by its id.
    /// </summary>
    void Delete(int portalPageId);
    
    /// <summary>
    /// Checks the references in a portal page to determine if any of them are outdated.
    /// Returns the codes and the type of IdType (PortalPageId, VariableId, MedicationId) in the value
    /// </summary>
    IDictionary<string, string> GetOutdatedReferencedCodes(int portalPageId, SqlContext context = null);

    /// <summary>
    /// Gets a portal page by its page id.
    /// </summary>
    /// <param name="portalPageId">The page id to look for.</param>
    /// <param name="ensurePropertiesAreConsolidated">Set to true if the other page properties (SubTitle, Script, HeadContent, FinalMatterHtml) need to be updated to reference the latest page settings, which could be in the inherited file.  This is usually necessary before sending down web-ready content from the database.</param>
    /// <param name="saveConsolidation">If ensurePropertiesAreConsolidated is true, then this flag can be set to whether or not the consolidated properties are saved to the database, or just to the in-memory entity being returned.</param>
    /// <param name="context">The SqlContext to operate under.</param>
    /// <returns>A portal page entity in all other cases, null if it doesn't exist.</returns>
    PortalPage Get(int portalPageId, bool ensurePropertiesAreConsolidated, bool saveConsolidation = true, SqlContext context = null);

    /// <summary>
    /// Gets a portal page by its page type, which is unique.
    /// </summary>
    /// <param name="portalId">The portal id to look in.</param>
    /// <param name="pageType">The page type to filter by.</param>
    /// <param name="ensurePropertiesAreConsolidated">Set to true if the other page properties (SubTitle, Script, HeadContent, FinalMatterHtml) need to be updated to reference the latest page settings, which could be in the inherited file.  This is usually necessary before sending down web-ready content from the database.</param>
    /// <param name="saveConsolidation">If ensurePropertiesAreConsolidated is true, then this flag can be set to whether or not the consolidated properties are saved to the database, or just to the in-memory entity being returned.</param>
    /// <param name="context">The SqlContext to operate under.</param>
    PortalPage Get(int portalId, PortalPageType pageType, bool ensurePropertiesAreConsolidated, bool saveConsolidation = true, SqlContext context = null);

    /// <summary>
    /// Gets a portal page by its page code, which is unique.
    /// </summary>
    /// <param name="portalId">The portal id to look in.</param>
    /// <param name="pageCode">The page code to filter by.</param>
    /// <param name="ensurePropertiesAreConsolidated">Set to true if the other page properties (SubTitle, Script, HeadContent, FinalMatterHtml) need to be updated to reference the latest page settings, which could be in the inherited file.  This is usually necessary before sending down web-ready content from the database.</param>
    /// <param name="context">The SqlContext to operate under.</param>
    PortalPage GetByCode(int portalId, string pageCode, bool ensurePropertiesAreConsolidated, SqlContext context = null);
    
    /// <summary>
    /// Gets a portal page by its page path, which is unique.
    /// </summary>
    /// <param name="portalId">The portal id to look in.</param>
    /// <param name="pagePath">The page path to filter by.</param>
    /// <param name="ensurePropertiesAreConsolidated">Set to true if the other page properties (SubTitle, Script, HeadContent, FinalMatterHtml) need to be updated to reference the latest page settings, which could be in the inherited file.  This is usually necessary before sending down web-ready content from the database.</param>
    /// <param name="context">The SqlContext to operate under.</param>
    PortalPage GetByPath(int portalId, string pagePath, bool ensurePropertiesAreConsolidated, SqlContext context = null);
    
    /// <summary>
    /// Gets a list of the portal pages for a given portal.
    /// </summary>
    /// <param name="portalId">The portal id to search for.</param>
    /// <param name="sortByHierarchy">True to sort the data by hierarchy (parent pages followed by child pages).  False to sort it by name.</param>
    /// <param name="parentsOnly">True to only load the parent entities and not any children, false to load both.</param>
    List<PortalPageHierarchicalEntity> GetList(int portalId, bool sortByHierarchy = false, bool parentsOnly = false);
    
    /// <summary>
    /// Returns the path for the given portalId and pageCode, which includes the full path (All the way to the root) for the inherited page, if applicable.
    /// Looks up the fully qualified domain name first, if it exists, and prepends to the path.
    /// If no portal page is found, it returns the primary home page.
    /// </summary>
    /// <param name="portalId">The portal id to look in.</param>
    /// <param name="pageCode">The page code to look for.</param>
    string GetPath(int portalId, string pageCode);

    /// <summary>
    /// Returns the path for the given portalId and pageType, which includes the full path (All the way to the root) for the inherited page, if applicable.
    /// No fully qualified domain name is prepended to the path.
    /// If no portal page is found, it returns the primary home page.
    /// </summary>
    /// <param name="portalId">The portal id to look in.</param>
    /// <param name="pageType">The page type to look for.</param>
    string GetPath(int portalId, PortalPageType pageType);

    /// <summary>
    /// Returns the path and type for the pageCode for the given portalId.
    /// </summary>
    /// <param name="portalId">The portal id to look in.</param>
    /// <param name="pageCode">The page code to look for</param>
    PortalPagePathAndType GetPathAndType(int portalId, string pageCode);

    
    /// <summary>
    /// Looks up a page name by code. pageIdToIgnore lets a page being edited skip matching itself.
    /// </summary>
    string GetPortalPageNameByCode(int portalId, int? pageIdToIgnore, string pageCode, SqlContext context = null);

    /// <summary>
    /// portalPageIdToIgnore lets a page keep its own name when it is updated.
    /// </summary>
    bool IsNameUnique(int portalId, int portalPageIdToIgnore, string name, SqlContext context = null);
    /// <summary>
    /// Inserts or updates a page. The optional context lets the save run inside the caller's
    /// transaction.
    /// </summary>
    void Update(PortalPage page, SqlContext context = null);
  }
}
