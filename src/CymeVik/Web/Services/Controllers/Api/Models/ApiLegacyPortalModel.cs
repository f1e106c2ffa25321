/*
 * Maps a portal to and from its API form. The constructor copies every portal field out, including
 * the row version. ToBusinessObject rebuilds a Portal from the model, taking the project and
 * portal IDs from the caller instead of the model's own Id and ProjectId. Carrying RowVersion both
 * ways means the version value read out is the one handed back when the portal is rebuilt.
 */
using System.Data.Linq;
using CymeVik.Business.Portals;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
  public class ApiLegacyPortalModel
  {
    /// <summary>
    /// Mirrors the portal's AllowAnonymousDataEntry flag.
    /// </summary>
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
    /// <summary>
    /// The LINQ to SQL Binary row version of the portal, carried unchanged in both directions.
    /// </summary>
    public Binary RowVersion { get; set; }
    public bool SendEncounterDueNotifications { get; set; }
    public int SiteId { get; set; }
    public PortalUserType UserType { get; set; }

    public ApiLegacyPortalModel() {}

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
    /// The model's Id and ProjectId are ignored. When portalId is omitted, PortalId becomes 0.
    /// SiteId and every other field come from the model.
    /// </summary>
    public Portal ToBusinessObject(int projectId, int portalId = 0)
    {
      return new Portal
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
