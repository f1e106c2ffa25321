using CymeVik.Common.Core.Security;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Authorizations
{
	/// <summary>
	/// A role a user holds at one site of a project.
	/// </summary>
	public class SiteAuthorizationGetModel : RoleAuthorizationGetModel
	{
		public int? SiteId { get; set; }

		public string SiteCode { get; set; }

		public string SiteName { get; set; }

		public SiteAuthorizationGetModel()
		{
		}

		public SiteAuthorizationGetModel(UserRoleAssignment assignment) : base(assignment)
		{
			SiteId = assignment.SiteId;
			SiteCode = assignment.SiteCode;
			SiteName = assignment.SiteName;
		}
	}
}
