/*
 * Represents a portal page placed in a tree by parent id, and gives each page a depth so that a
 * list can be ordered with parents first. SortByHierarchy starts from the root pages.
 * SetLowestLevel then stamps Level on one level and collects that level's children, and this
 * repeats until a level has no children. The list is then ordered by Level.
 */
namespace CymeVik.Business.Portals
{
    using System.Collections.Generic;
    using System.Linq;

    using CymeVik.Common.Core.Entities;

    public class PortalPageHierarchicalEntity : CodedEntity
    {
        public override bool HasData { get; set; }

        public int? Level { get; set; }

        public int? ParentEntityId { get; private set; }

        public string ParentPageName { get; private set; }

        public string Path { get; private set; }

        public int PortalId { get; private set; }

        public PortalPageHierarchicalEntity(
            int portalId,
            int entityId,
            string name,
            string code,
            string description,
            int? parentEntityId,
            string parentPageName,
            string path)
            : base(entityId, name, description, code)
        {
            this.PortalId = portalId;
            this.ParentEntityId = parentEntityId;
            this.ParentPageName = parentPageName;
            this.Path = path;
        }

        public static List<PortalPageHierarchicalEntity> SortByHierarchy(IList<PortalPageHierarchicalEntity> pages)
        {
            // Roots are pages with no parent id; pages that cannot be reached from a root keep
            // whatever Level they already had.
            List<PortalPageHierarchicalEntity> currentLevel = pages.Where(t => t.ParentEntityId == null).ToList();

            int level = 0;

            do
            {
                currentLevel = SetLowestLevel(pages, currentLevel, level);
                level++;
            }
            while (currentLevel.Count > 0);

            // Example: A with no parent, B under A and C under B get levels 0, 1 and 2. OrderBy is
            // stable, so pages on the same level keep their input order.
            return pages.OrderBy(t => t.Level).ToList();
        }

        private static List<PortalPageHierarchicalEntity> SetLowestLevel(
            IList<PortalPageHierarchicalEntity> all,
            IList<PortalPageHierarchicalEntity> thisLevel,
            int level)
        {
            var nextLevel = new List<PortalPageHierarchicalEntity>();

            foreach (PortalPageHierarchicalEntity parent in thisLevel)
            {
                // A page is stamped when it shows up in thisLevel, and its children are found by
                // scanning the whole list, so each parent costs one full pass over all the pages.
                parent.Level = level;

                foreach (PortalPageHierarchicalEntity page in all)
                {
                    if (page.ParentEntityId == parent.EntityId)
                    {
                        nextLevel.Add(page);
                    }
                }
            }

            return nextLevel;
        }
    }
}
