/*
 * Lists enrollment summary report rows for one customer as seen by the current user, each wrapped
 * in a ProjectSummaryReportModel.
 */
namespace CymeVik.Web.Services.Controllers.Stxapi
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Web.Http;
	using CymeVik.Business.Services;
	using CymeVik.Business.Services.Locator;
	using CymeVik.Common.Core.Enums;
	using CymeVik.Web.Services.Controllers.Stxapi.Models;
	using CymeVik.Web.Services.Core;
	using CymeVik.Web.UI.Security;

	public class ProjectSummaryReportsController : ApiController
	{
		[Route("customers/{customerId:int}/projects/summaryReport")]
		[CymeVikAuthorize(UserPermission.QueryProjectsDashboard, RequireProject = false)]
		public IEnumerable<ProjectSummaryReportModel> GetList(int customerId, bool includeDetails = true, DateTime? beginDate = null, DateTime? endDate = null, [FromUri] int[] statuses = null)
		{
			// Statuses arrive as integers from the query string and are cast to ProjectStatus.
			// When absent, null is passed on, not an empty list, and the cast runs only when the
			// sequence is read.
			var statusesList = statuses == null ? null : statuses.Select(s => (ProjectStatus)s);
			var userId = CymeVikPrincipal.Current.UserId;
			var result = ServiceLocator<IProjectServices>.Instance.GetEnrollmentSummaryReport(userId, customerId, includeDetails, beginDate, endDate, statusesList);
			return result.Select(d => new ProjectSummaryReportModel(d));
		}
	}
}
