/*
 * Carries a portal page, with its template, between the web API and the business layer. The
 * constructor copies every page field, including the consolidated title and template, and
 * RowVersion as Version. ToBusinessObject builds a page back from the editable fields only, taking
 * the portal and page ids from its arguments, so values a client puts in Id, PortalId or the
 * consolidated fields are dropped.
 */
using System.Data.Linq;
using CymeVik.Business.Portals;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// A page of a portal with its template. The consolidated title and template (with the
    /// parent's parts merged in) are read-only.
    /// </summary>
    public class PortalPageModel
    {
        public int Id { get; set; }
        public int PortalId { get; set; }
        public int? ParentPortalPageId { get; set; }
        public PortalPageType PageType { get; set; }
        public bool IsParent { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string Path { get; set; }
        public string Description { get; set; }
        public string Title { get; set; }
        public string Template { get; set; }
        public string ConsolidatedTitle { get; set; }
        public string ConsolidatedTemplate { get; set; }
        public Binary Version { get; set; }

        public PortalPageModel()
        {
        }

        public PortalPageModel(PortalPage page)
        {
            Id = page.PortalPageId;
            PortalId = page.PortalId;
            ParentPortalPageId = page.ParentPortalPageId;
            PageType = page.PageType;
            IsParent = page.IsParent;
            Name = page.Name;
            Code = page.Code;
            Path = page.Path;
            Description = page.Description;
            Title = page.Title;
            Template = page.Template;
            ConsolidatedTitle = page.ConsolidatedTitle;
            ConsolidatedTemplate = page.ConsolidatedTemplate;
            Version = page.RowVersion;
        }

        /// <summary>
        /// A portalPageId of 0 makes a new page.
        /// </summary>
        public PortalPage ToBusinessObject(int portalId, int portalPageId)
        {
            // With portalPageId 0 the row version is forced to null whatever the client sent, so a
            // Version copied from another page can't travel with a new one; for any other id
            // Version goes through unchanged.
            return new PortalPage
            {
                PortalPageId = portalPageId,
                PortalId = portalId,
                ParentPortalPageId = ParentPortalPageId,
                PageType = PageType,
                IsParent = IsParent,
                Name = Name,
                Code = Code,
                Path = Path,
                Description = Description,
                Title = Title,
                Template = Template,
                RowVersion = portalPageId == 0 ? null : Version
            };
        }
    }
}
