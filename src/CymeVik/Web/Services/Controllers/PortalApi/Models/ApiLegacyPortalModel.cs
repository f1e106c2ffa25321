/*
 * Maps a business Portal to an API model and back. The Portal constructor copies each field and
 * renames several: IsDefault becomes Default, AllowAnonymousDataEntry becomes AnonymousInterval,
 * and AllowRegistration becomes Registration. ToBusinessObject reverses the same renames into a
 * new Portal, and both directions carry RowVersion through unchanged.
 */
using System.Data.Linq;
using CymeVik.Business.Portals;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiLegacyPortalModel
    {
        public bool AnonymousInterval { get; set; }
        public string Code { get; set; }
        public bool Default { get; set; }
        public string Description { get; set; }
        public string Fqdn { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }

        public PortalUrlType PreferredUrlType { get; set; }

        public int ProjectId { get; set; }
        public bool Registration { get; set; }
        public Binary RowVersion { get; set; }
        public bool SendEncounterDueNotifications { get; set; }
        public int SiteId { get; set; }

        public PortalUserType UserType { get; set; }

        public ApiLegacyPortalModel()
        {
        }

        public ApiLegacyPortalModel(Portal portal)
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

        /// <summary>
        /// The portal and project ids come from the arguments, not from this model's Id and
        /// ProjectId, which are ignored here. Because portalId defaults to 0, ToBusinessObject(7)
        /// yields a Portal with PortalId 0 and ProjectId 7.
        /// </summary>
        public Portal ToBusinessObject(int projectId, int portalId = 0)
        {
            var portal = new Portal();
            portal.PortalId = portalId;
            portal.ProjectId = projectId;
            portal.SiteId = SiteId;
            portal.Name = Name;
            portal.Description = Description;
            portal.IsDefault = Default;
            portal.Fqdn = Fqdn;
            portal.Code = Code;
            portal.PreferredUrlType = PreferredUrlType;
            portal.UserType = UserType;
            // The rename pairs here must stay in step with the constructor above, or a portal sent
            // back through the API would lose or swap settings.
            portal.AllowAnonymousDataEntry = AnonymousInterval;
            portal.AllowRegistration = Registration;
            portal.SendEncounterDueNotifications = SendEncounterDueNotifications;
            portal.RowVersion = RowVersion;

            return portal;
        }
    }
}
