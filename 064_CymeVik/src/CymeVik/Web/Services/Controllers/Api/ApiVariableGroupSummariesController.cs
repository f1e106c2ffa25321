/*
 * Returns the variable group summaries for one subject in a project, ready for data entry. It
 * fetches them from the subject services and wraps each one, in order, in an API model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Controllers.Api.Models;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Sessions;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Web.Services.Controllers.Api
{
	[RouteBase("api")]
	public class ApiVariableGroupSummariesController : ApiController
	{
		[CymeVik.Web.Services.Core.CymeVikAuthorize(CymeVik.Common.Core.Enums.UserRole.ProjectAdminLimited)]
		[System.Web.Http.Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int?}/variablegroupsummaries")]
		public IEnumerable<ApiSubjectVariableGroupSummaryModel> Get(int customerId, int projectId, int subjectId)
		{
			var summary = ServiceLocator<ISubjectServices>.Instance.GetProjectVariableGroupSummariesForSubjectDataEntry(customerId, projectId, subjectId);
			// Select is deferred, so each model is built while the response is serialized, after
			// this method returns. An exception from the model constructor therefore appears
			// during serialization, not here.
			return summary.Select(v => new ApiSubjectVariableGroupSummaryModel(v));
		}
	}
}
