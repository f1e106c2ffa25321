/*
 * Returns project summaries three ways: by project code without authentication, by a single
 * project id with an ETag response, and as a list for a customer, optionally narrowed to one
 * subject. All project data is read from the cache service. The list endpoint first picks project
 * ids from the caller's security context.
 */
namespace CymeVik.Web.Services.Controllers.Stxapi
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Web.Http;
	using CymeVik.Business.Security;
	using CymeVik.Business.Services;
	using CymeVik.Business.Services.Locator;
	using CymeVik.Common.Core.Enums;
	using CymeVik.Common.Core.Errors;
	using CymeVik.Web.Services.Controllers.Stxapi.Models;
	using CymeVik.Web.Services.Core;
	using static CymeVik.Common.Core.Enums.UserPermission;
	using CymeVik.Web.UI.Security;

	public class ProjectSummariesController : ApiController
	{
		[Route("customers/projects/{code}/summary")]
		[CymeVikAuthorize(Secure = false, Validate = false, AuthorizeThread = false)]
		public ProjectSummaryModel GetByCode(string code)
		{
			if (string.IsNullOrEmpty(code))
				throw new WebApiException(ErrorDefinition.General.RequiredParameterMissing.ToError("code"));

			var projectId = ServiceLocator<IProjectServices>.Instance.GetIdByCode(code);
			if (projectId == null)
				throw new WebApiException(ErrorDefinition.General.KeyNotFound.ToError("Project Code"));

			var value = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId.Value);
			// A missing cache value, a project not accessible to subjects, or one with neither
			// anonymous data entry nor registration all give KeyNotFound, the same error as an
			// unknown code. For a null value, value?.SubjectAccessible is null, which is not true,
			// so it throws.
			if (value?.SubjectAccessible != true || (!value.AnonymousDataEntry && !value.Registration))
				throw new WebApiException(ErrorDefinition.General.KeyNotFound.ToError("Code: " + code));

			return ProjectSummaryModel.CreateForNonSecureResponse(value);
		}

		[Route("customers/{customerId:int}/projects/{projectId:int}/summary")]
		[CymeVikAuthorize2(EntityType.Customer, AccessLevel.View)]
		public ETagResponseMessage<ProjectSummaryModel> GetSummary(int projectId)
		{
			var value = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
			var summary = new ProjectSummaryModel(value);

			// The message is built from the request and the summary's LastUpdateDate, and data is
			// attached only when Expired is true.
			var responseMessage = new ETagResponseMessage<ProjectSummaryModel>(Request, summary.LastUpdateDate);
			if (responseMessage.Expired)
				responseMessage.SetData(summary);

			return responseMessage;
		}

		[Route("customers/{customerId:int}/projects/summary")]
		[CymeVikAuthorize2(EntityType.Customer, AccessLevel.View, EntityType.Subject, AccessLevel.View)]
		public IEnumerable<ProjectSummaryModel> GetSummaryList(int customerId, int? subjectId = null)
		{
			// With no subjectId the caller's own project ids are used. With one, only the projects
			// of that subject's project sites that the caller can access are used.
			var projectIds = subjectId == null ? GetUsersProjectIds(customerId) : GetProjectIdsForSubject(customerId, subjectId.Value);
			return ServiceLocator<ICacheServices>.Instance.GetProjectValues(projectIds).Select(v => new ProjectSummaryModel(v));
		}

		private static IEnumerable<int> GetProjectIdsForSubject(int customerId, int subjectId)
		{
			var securityContext = CymeVikPrincipal.Current.SecurityContext;
			// Each project site is kept only if the security context grants AnyProjectPermission
			// for this customer, that project and that site.
			return ServiceLocator<ISubjectServices>.Instance.GetProjectSitesForSubjectId(subjectId).Where(ps => securityContext.HasAnyAccess(true, true, true, customerId, projectId: ps.ProjectId, siteId: ps.SiteId, permissions: AnyProjectPermission)).Select(ps => ps.ProjectId);
		}

		private static IEnumerable<int> GetUsersProjectIds(int customerId)
		{
			var securityContext = CymeVikPrincipal.Current.SecurityContext;
			// Callers without GlobalAdministrator for this customer get only the project ids their
			// security context lists. Administrators get every project id of the customer from the
			// project service.
			if (!securityContext.HasAnyAccess(true, false, false, customerId, permissions: GlobalAdministrator))
				return securityContext.GetProjectIds(customerId, AnyPermission, GlobalAdministrator);

			return ServiceLocator<IProjectServices>.Instance.GetProjectIds(customerId);
		}
	}
}
