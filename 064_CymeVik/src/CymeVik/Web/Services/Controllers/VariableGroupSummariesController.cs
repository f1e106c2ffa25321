/*
 * Serves a GET endpoint that returns variable group summaries for one subject's data entry, scoped
 * by customer, project and subject ids, by asking the subject service from the locator and
 * wrapping each result in a web model.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers
{
    /// <summary>
    /// Access depends on the CymeVikAuthorize attribute on the action.
    /// </summary>
    public class VariableGroupSummariesController : ApiController
    {
        #region Action Methods

        // GET api/VariableGroupSummaries?customerId=&projectId=value&subjectId=
        [CymeVikAuthorize(UserPermission.ALL_QUERY_ADMIN)]
        public IEnumerable<SubjectVariableGroupSummaryModel> Get(int customerId, int projectId, int subjectId)
        {
            // The service is fetched from the locator on each call, and the three ids pass through
            // unchanged.
            var summaries = ServiceLocator<ISubjectServices>.Instance.GetProjectVariableGroupSummariesForSubjectDataEntry(customerId, projectId, subjectId);
            // Select is deferred, so each model is built only when the response is enumerated,
            // such as during serialization.
            return summaries.Select(v => new SubjectVariableGroupSummaryModel(v));
        }

        #endregion
    }
}
