/*
 * Serves read-only summaries of a project's intervals. The single route combines one interval's
 * summary with its derived data. The list route loads every interval and the project's derived
 * data in one non-locking SqlContext, then keeps only Data and Sample intervals and pairs each
 * with that shared derived-data list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class IntervalSummariesController : ApiController
    {
        [CymeVikAuthorize(
            UserPermission.DataEntryUpdate,
            UserPermission.DataEntryProxyUpdate,
            UserPermission.SubjectDataEntry,
            UserPermission.DataEntryQuery,
            UserPermission.DataEntryReview,
            UserPermission.AuditLogQuery,
            UserPermission.SamplesAndResultsEntry
        )]
        [Route("customers/{customerId:int}/projects/{projectId:int}/intervals/{intervalId:int}/summary")]
        public IntervalSummaryModel Get(int customerId, int projectId, int intervalId)
        {
            // Both reads share one unlocked context because this action only queries.
            using (var sqlContext = new SqlContext(lockDbConnection: false))
            {
                var interval = ServiceLocator<IIntervalServices>.Instance.GetSummary(projectId, intervalId, sqlContext);
                var derivedData = ServiceLocator<IIntervalServices>.Instance.GetDerivedData(projectId, intervalId, sqlContext);
                
                return new IntervalSummaryModel(interval, derivedData);
            }
        }

        [CymeVikAuthorize(
            UserPermission.DataEntryUpdate,
            UserPermission.DataEntryProxyUpdate,
            UserPermission.SubjectDataEntry,
            UserPermission.DataEntryQuery,
            UserPermission.DataEntryReview,
            UserPermission.AuditLogQuery,
            UserPermission.SamplesAndResultsEntry
        )]
        [Route("customers/{customerId:int}/projects/{projectId:int}/intervals/summary")]
        public IEnumerable<IntervalSummaryModel> GetList(int customerId, int projectId)
        {
            IList<Business.Intervals.IntervalDerivedData> derivedData;
            IList<Business.Intervals.Interval> intervals;
            using (var sqlContext = new SqlContext(lockDbConnection: false))
            {
                intervals = ServiceLocator<IIntervalServices>.Instance.GetList(projectId, false, sqlContext);
                // Null in place of an interval id asks for derived data across the project, so one
                // list serves every summary built below.
                derivedData = ServiceLocator<IIntervalServices>.Instance.GetDerivedData(projectId, null, sqlContext);
            }

            // Filtering runs in memory after the context is disposed; intervals of any other type
            // are left out of the response.
            intervals = intervals.Where(i => i.IntervalType == IntervalType.Data || i.IntervalType == IntervalType.Sample).ToList();
            // Select is lazy, so each model is built when the result is enumerated, but both lists
            // are already loaded by then.
            return intervals.Select(v => new IntervalSummaryModel(v, derivedData));
        }
    }
}
