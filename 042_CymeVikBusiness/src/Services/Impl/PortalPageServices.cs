/*
 * Serves portal pages by forwarding most calls to the static PortalPageDAO and PortalDAO methods.
 * The lookup methods can pass the loaded page through SetAndSaveConsolidatedPropertiesIfNeeded.
 * That helper refreshes outdated referenced pages, consolidates the page and can write the result
 * back. Update validates the page, rebuilds its referenced-page list and template attributes, and
 * then saves. All three steps share one SqlContext that wraps any context the caller supplies.
 */
using NLog;
using CymeVik.Business.Data.Dao.Portals;
using CymeVik.Business.Portals;
using CymeVik.Common.Core.Errors;
using CymeVik.Data;
using CymeVik.Data.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Business.Services.Impl
{
	public class PortalPageServices : IPortalPageServices
	{
		public void Delete(int portalPageId)
		{
			PortalPageDAO.Delete(portalPageId);
		}

		/// <summary>
		/// Loads the page by id using the caller's context. When consolidation is requested, the
		/// consolidated result is saved unless saveConsolidation is false. A null page is returned
		/// unchanged because the helper ignores it.
		/// </summary>
		public PortalPage Get(int portalPageId, bool ensurePropertiesAreConsolidated, bool saveConsolidation = true, SqlContext context = null)
		{
			var page = PortalPageDAO.GetById(portalPageId, context);
			if (ensurePropertiesAreConsolidated)
			{
				Logger.Trace("Consolidating page");
				SetAndSaveConsolidatedPropertiesIfNeeded(page, saveConsolidation, context);
			}
			return page;
		}

		public PortalPage Get(int portalId, PortalPageType pageType, bool ensurePropertiesAreConsolidated, bool saveConsolidation = true, SqlContext context = null)
		{
			var page = PortalPageDAO.GetByPageType(portalId, pageType);
			if (ensurePropertiesAreConsolidated)
			{
				Logger.Trace("Consolidating page");
				SetAndSaveConsolidatedPropertiesIfNeeded(page, saveConsolidation, context);
			}
			return page;
		}

		/// <summary>
		/// Unlike the Get overloads, a consolidation here is always saved, because save is passed
		/// as true.
		/// </summary>
		public PortalPage GetByCode(int portalId, string pageCode, bool ensurePropertiesAreConsolidated, SqlContext context = null)
		{
			var page = PortalPageDAO.GetByCode(portalId, pageCode, context);
			if (ensurePropertiesAreConsolidated)
			{
				SetAndSaveConsolidatedPropertiesIfNeeded(page, true, context);
			}

			return page;
		}

		public PortalPage GetByPath(int portalId, string pagePath, bool ensurePropertiesAreConsolidated, SqlContext context = null)
		{
			// A null or empty path returns null before any query runs.
			if (string.IsNullOrEmpty(pagePath))
			{
				return null;
			}

			var page = PortalPageDAO.GetByPath(portalId, pagePath);
			if (ensurePropertiesAreConsolidated)
			{
				SetAndSaveConsolidatedPropertiesIfNeeded(page, true, context);
			}

			return page;
		}
		
		/// <summary>
		/// With sortByHierarchy, the order comes from PortalPageHierarchicalEntity.SortByHierarchy.
		/// Otherwise the DAO list is reordered by Name.
		/// </summary>
		public List<PortalPageHierarchicalEntity> GetList(int portalId, bool sortByHierarchy = false, bool parentsOnly = false)
		{
			var list = PortalPageDAO.GetList(portalId, sortByHierarchy, parentsOnly);
			return sortByHierarchy
				       ? PortalPageHierarchicalEntity.SortByHierarchy(list)
				       : list.OrderBy(e => e.Name).ToList();
		}

		public IDictionary<string, string> GetOutdatedReferencedCodes(int portalPageId, SqlContext context = null)
		{
			return PortalPageDAO.GetOutdatedReferencedPageCodes(portalPageId, context);
		}

		public string GetPath(int portalId, string pageCode)
		{
			return PortalPageDAO.GetPagePath(portalId, pageCode);
		}

		public string GetPath(int portalId, PortalPageType pageType)
		{
			// Normal and NotSet types are rejected with an exception before the path lookup runs.
			VerifyPageTypeParameter(pageType);
			return PortalDAO.GetPagePathByPageType(portalId, pageType);
		}

		public PortalPagePathAndType GetPathAndType(int portalId, string pageCode)
		{
			return PortalPageDAO.GetPagePathAndType(portalId, pageCode);
		}

		public string GetPortalPageNameByCode(int portalId, int? pageIdToIgnore, string pageCode, SqlContext context = null)
		{
			return PortalPageDAO.GetPortalPageNameByCode(portalId, pageIdToIgnore, pageCode, context);
		}

		public bool IsNameUnique(int portalId, int portalPageIdToIgnore, string name, SqlContext context = null)
		{
			return PortalPageDAO.IsPortalPageNameUnique(portalId, portalPageIdToIgnore, name, context);
		}

		public void Update(PortalPage page, SqlContext context = null)
		{
			// An existing page that is not modified is returned without validation or saving. A
			// new page always goes through, even when IsModified is false.
			if (!page.IsModified && !page.IsInsert())
			{
				return;
			}

			// Validation, the reference update and the save all run on this one local context.
			using (var localContext = new SqlContext(context))
			{
				var errors = new PortalPageValidator().ValidatePage(page, localContext);
				
				if (errors.Count > 0)
				{
					// All validation errors are thrown together, and nothing is saved.
					throw new WebApiException(errors);
				}

				// Runs before Save so that the saved page carries the rebuilt references and
				// template attributes.
				page.UpdateReferencedPortalPageListAndAttributesAboutTemplate(localContext);
				PortalPageDAO.Save(page, localContext);
			}
		}

		private static void SetAndSaveConsolidatedPropertiesIfNeeded(PortalPage page, bool save, SqlContext context)
		{
			// An empty or null ConsolidatedTemplate marks a page as needing consolidation. A page
			// that already has one is left as it is.
			if (page == null || !string.IsNullOrEmpty(page.ConsolidatedTemplate))
			{
				return;
			}

			// Outdated referenced pages are updated before Consolidate is called.
			page.UpdateOutdatedPages(context);
			page.Consolidate(context);
			if (save)
			{
				// The result is written through UpdateForConsolidation, not Save, so the
				// PortalPageValidator used in Update does not run here.
				PortalPageDAO.UpdateForConsolidation(page, context);
			}
		}
		
		private static void VerifyPageTypeParameter(PortalPageType pageType)
		{
			if (pageType == PortalPageType.Normal || pageType == PortalPageType.NotSet)
			{
				throw new Exception("Cannot use this query for this page type: " + pageType);
			}
		}

		/// <summary>
		/// Used only for the trace messages in the two Get overloads.
		/// </summary>
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
	}
}
