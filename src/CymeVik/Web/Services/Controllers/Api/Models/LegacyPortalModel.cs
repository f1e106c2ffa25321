/*
 * Converts portal records between the business Portal object and the API shape, with two nested
 * subclasses that add data-entry details and then the owning project. The constructor copies
 * fields from a Portal and renames several of them (IsDefault to Default, AllowRegistration to
 * Registration, AllowAnonymousDataEntry to AnonymousInterval), and ToBusinessObject reverses that
 * mapping. Each nested model calls its base constructor first, so a PortalWithProjectModel holds
 * every portal field, the data-entry fields and a ProjectModel.
 */
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Core.Value;
using CymeVik.Web.Services.Models;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
    public class LegacyPortalModel
    {
        public Boolean AnonymousInterval { get; set; }
        public String Code { get; set; }
        public Boolean Default { get; set; }
        public String Description { get; set; }
        public String Fqdn { get; set; }
        public Int32 Id { get; set; }
        public String Name { get; set; }
        public PortalUrlType PreferredUrlType { get; set; }
        public Int32 ProjectId { get; set; }
        public Boolean Registration { get; set; }
        /// <summary>
        /// Copied unchanged in both directions, so a portal sent back through ToBusinessObject
        /// keeps the version it was read with.
        /// </summary>
        public Binary RowVersion { get; set; }
        public Boolean SendEncounterDueNotifications { get; set; }
        public Int32 SiteId { get; set; }
        public PortalUserType UserType { get; set; }

        public LegacyPortalModel() { }

        public LegacyPortalModel(Portal portal)
        {
            Id = portal.PortalId;
            ProjectId = portal.ProjectId;
            SiteId = portal.SiteId;
            Name = portal.Name;
            Description = portal.Description;
            Default = portal.IsDefault;
            Fqdn = portal.Fqdn;
            Code = portal.Code;
            PreferredUrlType = portal.PreferredUrlType;
            UserType = portal.UserType;
            AnonymousInterval = portal.AllowAnonymousDataEntry;
            Registration = portal.AllowRegistration;
            SendEncounterDueNotifications = portal.SendEncounterDueNotifications;
            RowVersion = portal.RowVersion;
        }

        public class PortalDataEntryModel : LegacyPortalModel
        {
            public IList<IntervalModel> CreatableNonFixedIntervals { get; set; }
            public Int32? EnrollmentIntervalId { get; set; }
            public Int32 SessionTimeoutSeconds { get; set; }

            /// <summary>
            /// creatableNonFixed must be non-null, because it is projected with Select.
            /// </summary>
            public PortalDataEntryModel(Portal portal, Int32 sessionTimeoutSeconds, List<IInterval> creatableNonFixed)
                : base(portal)
            {
                CreatableNonFixedIntervals = creatableNonFixed.Select(v => new IntervalModel(v)).ToList();
                // Only portals that allow anonymous data entry look up an enrollment interval
                // through the service locator; other portals leave EnrollmentIntervalId null.
                if (portal.AllowAnonymousDataEntry)
                {
                    EnrollmentIntervalId = ServiceLocator<IIntervalServices>.Instance.GetAnonymousDataEntryIntervalId(portal.ProjectId);
                }
                SessionTimeoutSeconds = sessionTimeoutSeconds;
            }
        }

        public class PortalWithProjectModel : PortalDataEntryModel
        {
            public ProjectModel Project { get; set; }

            /// <summary>
            /// The project value is wrapped in a new ProjectModel after the base constructors have
            /// filled the portal and data-entry fields.
            /// </summary>
            public PortalWithProjectModel(Portal portal, Int32 sessionTimeoutSeconds, List<IInterval> creatableNonFixed, ProjectValue project)
                : base(portal, sessionTimeoutSeconds, creatableNonFixed)
            {
                Project = new ProjectModel(project);
            }
        }

        /// <summary>
        /// Ignores this model's own Id and ProjectId and uses the arguments instead; for example,
        /// ToBusinessObject(5) leaves portalId at 0 and returns a Portal with PortalId 0 and
        /// ProjectId 5.
        /// </summary>
        public Portal ToBusinessObject(Int32 projectId, Int32 portalId = 0)
        {
            return new Portal()
            {
                PortalId = portalId,
                ProjectId = projectId,
                SiteId = SiteId,
                Name = Name,
                Description = Description,
                IsDefault = Default,
                Fqdn = Fqdn,
                Code = Code,
                PreferredUrlType = PreferredUrlType,
                UserType = UserType,
                AllowAnonymousDataEntry = AnonymousInterval,
                AllowRegistration = Registration,
                SendEncounterDueNotifications = SendEncounterDueNotifications,
                RowVersion = RowVersion
            };
        }
    }
}
