/*
 * Moves a portal between the web API and the business layer. Reading copies every portal field,
 * and RowVersion into Version, and one constructor also turns a list of intervals into
 * IntervalModel items. Writing goes through ToBusinessObject: the one-argument form builds a new
 * portal for a project with no id and no row version, and the two-argument form builds on it and
 * adds the id and the client's Version. In both forms the project id comes from the argument,
 * never from the body.
 */
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// A project's portal (its address, who signs in and what it allows). Version is the row
    /// version, sent back on updates.
    /// </summary>
    public class PortalModel
    {
        /// <summary>
        /// Not copied by ToBusinessObject(projectId); the two-argument form sets PortalId from its
        /// portalId argument instead.
        /// </summary>
        public int Id { get; set; }
        public int ProjectId { get; set; }
        public int SiteId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Fqdn { get; set; }
        public PortalUrlType PreferredUrlType { get; set; }
        public PortalUserType UserType { get; set; }
        public bool AllowAnonymousDataEntry { get; set; }
        public bool AllowRegistration { get; set; }
        public bool SendEncounterDueNotifications { get; set; }
        public bool EnableSubjectPortal { get; set; }
        public string SubjectPortalPath { get; set; }
        public string BootstrapThemeUrl { get; set; }
        /// <summary>
        /// Output only: neither ToBusinessObject form copies it onto the portal, so a client can't
        /// change it through this model.
        /// </summary>
        public bool IsDefault { get; set; }
        public Binary Version { get; set; }
        /// <summary>
        /// Null unless the two-argument constructor built the model; a value a client sends is
        /// ignored by ToBusinessObject.
        /// </summary>
        public IList<IntervalModel> CreatableNonFixedIntervals { get; set; }

        public PortalModel()
        {
        }

        public PortalModel(Portal portal)
        {
            Id = portal.PortalId;
            ProjectId = portal.ProjectId;
            SiteId = portal.SiteId;
            Code = portal.Code;
            Name = portal.Name;
            Description = portal.Description;
            Fqdn = portal.Fqdn;
            PreferredUrlType = portal.PreferredUrlType;
            UserType = portal.UserType;
            AllowAnonymousDataEntry = portal.AllowAnonymousDataEntry;
            AllowRegistration = portal.AllowRegistration;
            SendEncounterDueNotifications = portal.SendEncounterDueNotifications;
            EnableSubjectPortal = portal.EnableSubjectPortal;
            SubjectPortalPath = portal.SubjectPortalPath;
            BootstrapThemeUrl = portal.BootstrapThemeUrl;
            IsDefault = portal.IsDefault;
            Version = portal.RowVersion;
        }

        /// <summary>
        /// Also lists the intervals that are not fixed and that a client may create encounters
        /// for.
        /// </summary>
        public PortalModel(Portal portal, List<IInterval> creatableNonFixed) : this(portal)
        {
            // A null list throws here; an empty one gives an empty list rather than null.
            CreatableNonFixedIntervals = creatableNonFixed.Select(v => new IntervalModel(v)).ToList();
        }

        /// <summary>
        /// A new portal of the project.
        /// </summary>
        public Portal ToBusinessObject(int projectId)
        {
            return new Portal
            {
                ProjectId = projectId,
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
                BootstrapThemeUrl = BootstrapThemeUrl
            };
        }

        public Portal ToBusinessObject(int projectId, int portalId)
        {
            // Reuses the new-portal mapping so both forms copy the same fields, then adds the
            // identity and the row version that mapping lacks; Version goes through as sent, null
            // if the client left it out.
            Portal portal = ToBusinessObject(projectId);
            portal.PortalId = portalId;
            portal.RowVersion = Version;
            return portal;
        }
    }
}
