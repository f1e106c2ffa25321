/*
 * Mostly forwards portal page lookups and saves to PortalPageDAO and PortalDAO, and adds two
 * behaviours. Lookups can consolidate a page on read: outdated referenced pages are refreshed, the
 * page is consolidated, and the result may be written back, but only for a page that has no
 * ConsolidatedTemplate yet. Update validates a new or modified page, refreshes its references,
 * then saves it, all inside one context built from the caller's.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CymeVik.Business.Portals;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;
using NLog;
using CymeVik.Business.Data.Dao.Portals;

namespace CymeVik.Business.Services.Impl
{
    public class PortalPageServices : IPortalPageServices
    {
        #region Static Fields and Constants

        /// <summary>
        /// Shared NLog logger for the class; only the two Get overloads use it, writing a trace
        /// message when consolidation is requested.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #endregion

        #region Public Methods

        public void Delete(int portalPageId)
        {
            PortalPageDAO.Delete(portalPageId);
        }

        /// <summary>
        /// When consolidation is requested, saveConsolidation decides whether the result is written
        /// back, and the caller's context is passed to the load, the consolidation and the save.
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
        /// Unlike the Get overloads, consolidation here always saves its result when it runs.
        /// </summary>
        public PortalPage GetByCode(int portalId, string pageCode, bool ensurePropertiesAreConsolidated, SqlContext context = null)
        {
            var page = PortalPageDAO.GetByCode(portalId, pageCode, context);

            if (ensurePropertiesAreConsolidated)
            {
                SetAndSaveConsolidatedPropertiesIfNeeded(page, save: true, context: context);
            }

            return page;
        }

        public PortalPage GetByPath(int portalId, string pagePath, bool ensurePropertiesAreConsolidated, SqlContext context = null)
        {
            // A null or empty path returns null before any database call.
            if (string.IsNullOrEmpty(pagePath))
            {
                return null;
            }

            var page = PortalPageDAO.GetByPath(portalId, pagePath);

            if (ensurePropertiesAreConsolidated)
            {
                SetAndSaveConsolidatedPropertiesIfNeeded(page, save: true, context: context);
            }

            return page;
        }

        public List<PortalPageHierarchicalEntity> GetList(int portalId, bool sortByHierarchy = false, bool parentsOnly = false)
        {
            var list = PortalPageDAO.GetList(portalId, sortByHierarchy, parentsOnly);

            // Without hierarchy sorting, the DAO order is replaced by a sort on Name; with it,
            // PortalPageHierarchicalEntity decides the order.
            if (!sortByHierarchy)
            {
                return list.OrderBy(e => e.Name).ToList();
            }

            return PortalPageHierarchicalEntity.SortByHierarchy(list);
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
            // Normal and NotSet are rejected before the lookup; any other page type is passed on
            // to PortalDAO.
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
            // A page that is neither modified nor new is skipped, so it is neither validated nor
            // saved.
            if (!page.IsModified && !page.IsInsert())
            {
                return;
            }

            // The localized context is built from the caller's context, which may be null, so that
            // validation, the reference update and the save all run against it.
            using (var localizedContext = new SqlContext(context))
            {
                // Any validation error aborts the update with a WebApiException carrying every
                // error, before anything is changed or saved.
                var errors = new PortalPageValidator().ValidatePage(page, localizedContext, true);
                if (errors.Count > 0)
                {
                    throw new WebApiException(errors);
                }

                // References and template attributes are refreshed before the save so the stored
                // page includes them.
                page.UpdateReferencedPortalPageListAndAttributesAboutTemplate(localizedContext);

                PortalPageDAO.Save(page, localizedContext);
            }
        }
        #endregion

        #region Private Methods

        private static void SetAndSaveConsolidatedPropertiesIfNeeded(PortalPage page, bool save, SqlContext context)
        {
            // A null page or one that already has a consolidated template is returned untouched,
            // so an existing consolidation is not redone.
            if (page == null || !string.IsNullOrEmpty(page.ConsolidatedTemplate))
            {
                return;
            }

            // Update outdated referenced pages
            page.UpdateOutdatedPages(context);

            // Ensure page is consolidated
            page.Consolidate(context);

            // Without save, the consolidated values exist only on the in-memory page that is
            // returned.
            if (save)
            {
                PortalPageDAO.UpdateForConsolidation(page, context);
            }
        }

        private static void VerifyPageTypeParameter(PortalPageType pageType)
        {
            // Normal and NotSet throw a plain Exception naming the type.
            if (pageType == PortalPageType.Normal || pageType == PortalPageType.NotSet)
            {
                throw new Exception("Cannot use this query for this page type: " + pageType);
            }
        }

        #endregion
    }
}
