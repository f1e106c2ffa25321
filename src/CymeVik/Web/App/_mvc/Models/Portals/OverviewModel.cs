/*
 * Holds a portal's settings and related data for display and editing: identity and code, host
 * name, registration and data-entry options, due notifications, email templates, the page
 * hierarchy and pages with broken references. When built from a request, the base class also
 * records the referrer as ReturnUrl. The parameterless constructor leaves ReturnUrl unset and lets
 * MVC model binding create the model.
 */
using System.Collections.Generic;
using System.Web;
using CymeVik.Business.Batch;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;

namespace CymeVik.Web.App._mvc.Models.Portals
{
    public class OverviewModel : BaseModel
    {
        public bool AllowAnonymousDataEntry { get; set; }

        public bool AllowRegistration { get; set; }

        public List<PortalPageBrokenReferencesDisplay> BrokenReferences { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public IList<EmailTemplate> EmailTemplates { get; set; }

        public string Fqdn { get; set; }

        public bool IsDefault { get; set; }

        public string Name { get; set; }

        public List<PortalPageHierarchicalEntity> Pages { get; set; }

        public PortalUrlType PreferredUrlType { get; set; }

        public int PortalId { get; set; }

        public int ProjectId { get; set; }

        public bool SendEncounterDueNotifications { get; set; }

        public Site Site { get; set; }

        public PortalUserType UserType { get; set; }

        public OverviewModel(HttpRequestBase request)
            : base(request)
        {
        }

        public OverviewModel()
        {
        }
    }
}
