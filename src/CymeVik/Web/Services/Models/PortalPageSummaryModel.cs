/*
 * Gives a portal page's list entry, built from either a plain PortalPage or a
 * PortalPageHierarchicalEntity. Only the hierarchical source fills ParentPageName and Level; from
 * a plain page both stay null.
 */
using CymeVik.Business.Portals;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// A portal page's place in the page tree, for lists.
    /// </summary>
    public class PortalPageSummaryModel
    {
        public int Id { get; set; }
        public int PortalId { get; set; }
        public int? ParentPortalPageId { get; set; }
        public string ParentPageName { get; set; }
        /// <summary>
        /// Stays null for a summary built from a plain page, so null, not 0, means the depth is not
        /// known.
        /// </summary>
        public int? Level { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string Path { get; set; }
        public string Description { get; set; }

        public PortalPageSummaryModel()
        {
        }

        public PortalPageSummaryModel(PortalPage page)
        {
            Id = page.PortalPageId;
            PortalId = page.PortalId;
            ParentPortalPageId = page.ParentPortalPageId;
            Name = page.Name;
            Code = page.Code;
            Path = page.Path;
            Description = page.Description;
        }

        public PortalPageSummaryModel(PortalPageHierarchicalEntity page)
        {
            // The hierarchical entity calls its ids EntityId and ParentEntityId; they map to the
            // page id and the parent page id.
            Id = page.EntityId;
            PortalId = page.PortalId;
            ParentPortalPageId = page.ParentEntityId;
            ParentPageName = page.ParentPageName;
            Level = page.Level;
            Name = page.Name;
            Code = page.Code;
            Path = page.Path;
            Description = page.Description;
        }
    }
}
