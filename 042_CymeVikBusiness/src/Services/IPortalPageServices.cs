/*
 * Declares portal page operations: fetch a page by id, type, code or path, list pages, resolve
 * paths, check name uniqueness, update and delete. Most members take an optional SqlContext that
 * defaults to null.
 */
using System.Collections.Generic;
using CymeVik.Business.Portals;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
	public interface IPortalPageServices
	{
		void Delete(int portalPageId);

		IDictionary<string, string> GetOutdatedReferencedCodes(int portalPageId, SqlContext context = null);

		/// <summary>
		/// The saveConsolidation flag defaults to true and appears only on the two Get overloads.
		/// GetByCode and GetByPath lack it, although all four methods take
		/// ensurePropertiesAreConsolidated.
		/// </summary>
		PortalPage Get(int portalPageId, bool ensurePropertiesAreConsolidated, bool saveConsolidation = true, SqlContext context = null);

		PortalPage Get(int portalId, PortalPageType pageType, bool ensurePropertiesAreConsolidated, bool saveConsolidation = true, SqlContext context = null);

		PortalPage GetByCode(int portalId, string pageCode, bool ensurePropertiesAreConsolidated, SqlContext context = null);

		PortalPage GetByPath(int portalId, string pagePath, bool ensurePropertiesAreConsolidated, SqlContext context = null);

		/// <summary>
		/// Both flags default to false, so a plain call returns an unsorted list that includes
		/// children.
		/// </summary>
		List<PortalPageHierarchicalEntity> GetList(int portalId, bool sortByHierarchy = false, bool parentsOnly = false);

		string GetPath(int portalId, string pageCode);

		/// <summary>
		/// GetPath is overloaded to key on either a page code string or a PortalPageType.
		/// </summary>
		string GetPath(int portalId, PortalPageType pageType);

		PortalPagePathAndType GetPathAndType(int portalId, string pageCode);

		string GetPortalPageNameByCode(int portalId, int? pageIdToIgnore, string pageCode, SqlContext context = null);

		bool IsNameUnique(int portalId, int portalPageIdToIgnore, string name, SqlContext context = null);

		void Update(PortalPage page, SqlContext context = null);
	}
}
