/*
 * Holds optional values for one imported portal and copies only the supplied ones onto an existing
 * Portal. Each nullable flag or enum is written only when it has a value, and each string only
 * when it is not null. Unset fields keep the portal's current values.
 */
using SpreadsheetGear;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Business;
using CymeVik.Business.Portals;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ImportExport.Portals
{
    public class PortalImportValue
    {
        public bool? AllowAnonymousDataEntry { get; set; }
        public bool? AllowRegistration { get; set; }
        public string BootstrapThemeUrl { get; set; }
        public string Code { get; set; }
        public bool? EnableSubjectPortal { get; set; }
        public bool? IsDefault { get; set; }
        public string Description { get; set; }
        public string Fqdn { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// ApplyValues does not write PortalId or ProjectId to the portal.
        /// </summary>
        public int? PortalId { get; set; }
        public PortalUrlType? PreferredUrlType { get; set; }
        public int ProjectId { get; set; }
        public bool? SendEncounterDueNotifications { get; set; }
        public int? SiteId { get; set; }
        public string SubjectPortalPath { get; set; }
        public PortalUserType? UserType { get; set; }

        /// <summary>
        /// Leaving a member unset keeps the portal's value, but a non-null string always overwrites
        /// it. Example: Name "" sets portal.Name to an empty string, while Name null leaves it
        /// unchanged. Likewise, a bool? holding false is written as false.
        /// </summary>
        public void ApplyValues(Portal portal)
        {
            if (this.AllowAnonymousDataEntry.HasValue)
            {
                portal.AllowAnonymousDataEntry = this.AllowAnonymousDataEntry.Value;
            }
            if (this.AllowRegistration.HasValue)
            {
                portal.AllowRegistration = this.AllowRegistration.Value;
            }
            if (this.Code != null)
            {
                portal.Code = this.Code;
            }
            if (this.BootstrapThemeUrl != null)
            {
                portal.BootstrapThemeUrl = this.BootstrapThemeUrl;
            }
            if (this.Description != null)
            {
                portal.Description = this.Description;
            }
            if (this.EnableSubjectPortal.HasValue)
            {
                portal.EnableSubjectPortal = this.EnableSubjectPortal.Value;
            }
            if (this.IsDefault.HasValue)
            {
                portal.IsDefault = this.IsDefault.Value;
            }
            if (this.Fqdn != null)
            {
                portal.Fqdn = this.Fqdn;
            }
            if (this.Name != null)
            {
                portal.Name = this.Name;
            }
            if (this.PreferredUrlType.HasValue)
            {
                portal.PreferredUrlType = this.PreferredUrlType.Value;
            }
            if (this.SendEncounterDueNotifications.HasValue)
            {
                portal.SendEncounterDueNotifications = this.SendEncounterDueNotifications.Value;
            }
            if (this.SiteId.HasValue)
            {
                portal.SiteId = this.SiteId.Value;
            }
            if (this.SubjectPortalPath != null)
            {
                portal.SubjectPortalPath = this.SubjectPortalPath;
            }
            if (this.UserType.HasValue)
            {
                portal.UserType = this.UserType.Value;
            }
        }
    }
}
