/*
 * Returns one subject of a project as a model. The class attribute maps the "id" route value to a
 * Subject entity, and any one of the listed roles allows the read.
 */
using System.Web;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.Services.Controllers
{
	[MapAuthorizationParameter(EntityType.Subject, "id")]
	public class SubjectsController : ApiController
	{
		[CymeVik.Web.Services.Core.CymeVikAuthorize(UserRole.Subject, UserRole.SubjectPrivacy, UserRole.SubjectAccounts, UserRole.Reports, UserRole.DataEntry, UserRole.DataEntrySite, UserRole.DataEntrySubject, UserRole.Billing, RequireSite = false)]
		public SubjectModel Get(int customerId, int projectId, int id)
		{
			// The subject is looked up by project and id; customerId from the route is not passed.
			var subject = ServiceLocator<ISubjectServices>.Instance.GetSubject(0, projectId, id, false);
			return new SubjectModel(subject);
		}
	}
}
