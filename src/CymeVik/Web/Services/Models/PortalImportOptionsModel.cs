/*
 * Carries a caller's choices for a portal import into the business layer, and shows the import's
 * portal values back. The nested value model maps both ways: it is built from a PortalImportValue
 * for results, and turned into one by ToBusinessObject, where the project and portal ids passed in
 * replace any Id the body held. Every value is nullable, so null can stand for keeping the file's
 * value. The four code arrays name the pages and email template types to take or leave, and this
 * model does not check them against each other.
 */
using CymeVik.Business.ImportExport.Portals;
using CymeVik.Business.Portals;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// Options for importing a portal file: portal values that override the file's, and the pages
    /// and email templates to take or leave.
    /// </summary>
    public class PortalImportOptionsModel
    {
        /// <summary>
        /// Portal values; a value left null keeps the one in the file.
        /// </summary>
        public class PortalValueModel
        {
            /// <summary>
            /// Filled from PortalId when the model is read back; ToBusinessObject ignores it and
            /// uses its portalId argument instead.
            /// </summary>
            public int? Id { get; set; }
            public int? SiteId { get; set; }
            public string Code { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public string Fqdn { get; set; }
            public PortalUrlType? PreferredUrlType { get; set; }
            public PortalUserType? UserType { get; set; }
            public bool? AllowAnonymousDataEntry { get; set; }
            public bool? AllowRegistration { get; set; }
            public bool? SendEncounterDueNotifications { get; set; }
            public bool? EnableSubjectPortal { get; set; }
            public string SubjectPortalPath { get; set; }
            public string BootstrapThemeUrl { get; set; }
            public bool? IsDefault { get; set; }

            public PortalValueModel()
            {
            }

            /// <summary>
            /// A null value throws here; PortalImportResultsModel checks its portal for null before
            /// calling this.
            /// </summary>
            public PortalValueModel(PortalImportValue value)
            {
                Id = value.PortalId;
                SiteId = value.SiteId;
                Code = value.Code;
                Name = value.Name;
                Description = value.Description;
                Fqdn = value.Fqdn;
                PreferredUrlType = value.PreferredUrlType;
                UserType = value.UserType;
                AllowAnonymousDataEntry = value.AllowAnonymousDataEntry;
                AllowRegistration = value.AllowRegistration;
                SendEncounterDueNotifications = value.SendEncounterDueNotifications;
                EnableSubjectPortal = value.EnableSubjectPortal;
                SubjectPortalPath = value.SubjectPortalPath;
                BootstrapThemeUrl = value.BootstrapThemeUrl;
                IsDefault = value.IsDefault;
            }

            /// <summary>
            /// Project and portal come from the route.
            /// </summary>
            public PortalImportValue ToBusinessObject(int projectId, int? portalId)
            {
                // ProjectId has no property on this model, so it comes only from the argument; a
                // null portalId leaves PortalId null in the business value.
                return new PortalImportValue
                {
                    ProjectId = projectId,
                    PortalId = portalId,
                    SiteId = SiteId,
                    Code = Code,
                    Name = Name,
                    Description = Description,
                    Fqdn = Fqdn,
                    PreferredUrlType = PreferredUrlType,
                    UserType = UserType,
                    AllowAnonymousDataEntry = AllowAnonymousDataEntry,
                    AllowRegistration = AllowRegistration,
                    SendEncounterDueNotifications = SendEncounterDueNotifications,
                    EnableSubjectPortal = EnableSubjectPortal,
                    SubjectPortalPath = SubjectPortalPath,
                    BootstrapThemeUrl = BootstrapThemeUrl,
                    IsDefault = IsDefault
                };
            }
        }

        public PortalValueModel Portal { get; set; }
        public string[] PageCodesToInclude { get; set; }
        public string[] PageCodesToExclude { get; set; }
        /// <summary>
        /// Sent as strings; the results model reports template types as the template type's
        /// ToString text, so the same spelling can be matched on both sides.
        /// </summary>
        public string[] EmailTemplateTypesToInclude { get; set; }
        public string[] EmailTemplateTypesToExclude { get; set; }
    }
}
