using System.Collections.Generic;
using System.Linq;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Portals
{
    /// <summary>
    /// Represents a hierarchical entity
    /// </summary>
    public class PortalPageHierarchicalEntity : CodedEntity
    {
        /// <summary>
        ///  Designates whether a page or group has data.
        /// </summary>
        public override bool HasData { get; set; }

        /// <summary>
        /// Gets or sets the hierarchical level of the page.
        /// </summary>
        public int? Level { get; set; }

        /// <summary>
        /// Gets the id of the parent entity.
        /// </summary>
        public int? ParentEntityId { get; private set; }

        /// <summary>
        /// Gets the name of the parent portal page.
        /// </summary>
        public string ParentPageName { get; private set; }

        /// <summary>
        /// Gets the full path, ie: "Sales,Sales/US"
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// Gets the id of the portal.
        /// </summary>
        public int PortalId { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="entityId">Page or group id.</param>
        /// <param name="name">Page or group name.</param>
        /// <param name="code">Portal code.</param>
        /// <param name="description">Portal description.</param>
        /// <param name="parentEntityId">Page or group id.</param>
        /// <param name="parentPageName">Page or group name.</param>
        public PortalPageHierarchicalEntity(int portalId, int entityId, string name, string code, string description, int? parentEntityId, string parentPageName, string path)
            : base(entityId, name, description, code)
        {
            PortalId = portalId;
            ParentEntityId = parentEntityId;
            ParentPageName = parentPageName;
            Path = path;
        }

        /// <summary>
        /// Sorts the pages and groups by hierarchy.
        /// </summary>
        public static List<PortalPageHierarchicalEntity> SortByHierarchy(IList<PortalPageHierarchicalEntity> pages)
        {
            // Roots are the entries with no parent. If there are none, nothing gets a level and
            // the sort puts the null levels first.
            var thisLevelPages = pages.Where(t => !t.ParentEntityId.HasValue).ToList();
            var i = 0;
            // This walks down breadth-first, one level per pass, and stops when a level has no
            // children. A cycle among the parent links would loop forever.
            do
            {
                thisLevelPages = SetLowestLevel(pages, thisLevelPages, i);
                i++;
            } while (thisLevelPages.Count > 0);

            // Sort list by level.
            return (from t in pages
                    orderby t.Level
                    select t).ToList();
        }

        private static List<PortalPageHierarchicalEntity> SetLowestLevel(IList<PortalPageHierarchicalEntity> all, IList<PortalPageHierarchicalEntity> thisLevel, int level)
        {
            var nextLevel = new List<PortalPageHierarchicalEntity>();
            foreach (var page in thisLevel)
            {
                page.Level = level;
                foreach (var portalPage in all)
                {
                    // This scans every entry for each parent, so the cost is quadratic in the
                    // number of pages.
                    if (portalPage.ParentEntityId == page.EntityId)
                    {
                        nextLevel.Add(portalPage);
                    }
                }
            }
            return nextLevel;
        }
    }
}
