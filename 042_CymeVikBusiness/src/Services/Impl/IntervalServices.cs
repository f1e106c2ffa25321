/*
 * An interval service that mostly delegates to IntervalDAO and IntervalManager. Get first asks the
 * registered IIntervalServices instance to rebuild the interval and screening expressions when the
 * DAO reports a need. Only then does it read the interval and both expressions, so they reflect
 * any rebuild. Update saves through IntervalManager and, when the interval calls for it,
 * afterwards resets the subject report templates of its project.
 */
#region Using Directives

using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Intervals;
using CymeVik.Business.Intervals;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Services.Locator;
using CymeVik.Data.Core;

#endregion

namespace CymeVik.Business.Services.Impl
{
    public class IntervalServices : IIntervalServices
    {
        public void Delete(int intervalId)
        {
            IntervalDAO.Delete(intervalId);
        }

        public Intervals.Interval Get(int customerId, int intervalId)
        {
            using (var context = new SqlContext(false))
            {
                var intervalService = ServiceLocator<IIntervalServices>.Instance;
                intervalService.RecreateIntervalAndScreeningExpressionIfNeeded(customerId, intervalId, context);

                var interval = IntervalDAO.Get(intervalId, context);
                interval.IntervalExpression = IntervalDAO.GetIntervalExpression(intervalId, context);
                interval.ScreeningExpression = IntervalDAO.GetScreeningExpression(intervalId, context);
                return interval;
            }
        }

        public List<Intervals.Interval> GetList(int projectId, bool includeVariableGroups)
        {
            return IntervalDAO.GetIntervalList(projectId, includeVariableGroups);
        }

		/// <summary>
		/// Reads the interval without its expressions and passes no SqlContext.
		/// </summary>
		public Intervals.Interval GetSummary(int intervalId)
		{
			return IntervalDAO.Get(intervalId, null);
		}

        public int? GetAnonymousDataEntryIntervalId(int projectId)
        {
            return CymeVik.Business.Data.Dao.Intervals.IntervalDAO.GetAnonymousDataEntryIntervalId(projectId);
        }

        public IntervalsNS.Interval GetNew(int lastUpdateUserId, int customerId, int projectId)
        {
            return IntervalManager.SelectSetupDataForAdd(lastUpdateUserId, customerId, projectId);
        }

        public List<int> GetSubjectEnteredVariableGroupIds(int intervalId)
        {
            return IntervalDAO.GetSubjectEnteredVariableGroupIds(intervalId);
        }

        public void RecreateIntervalAndScreeningExpressionIfNeeded(int customerId, int intervalId, SqlContext context)
        {
            var recreateExpression = CymeVik.Data.Dao.IntervalDAO.IntervalOrScreeningExpressionNeedsToBeRecreated(intervalId, context);
            if (recreateExpression)
            {
                IntervalManager.RecreateIntervalAndScreeningExpression(customerId, intervalId);
            }
        }

        /// <summary>
        /// ShouldUpdateReportTemplates is evaluated before IntervalManager.UpdateData runs. The
        /// project-wide reset of subject report templates follows only after that update returns.
        /// </summary>
        public void Update(int lastUpdateUserId, int customerId, IntervalsNS.Interval interval, bool setAllCompletionStatusesToUnknown)
        {
            var updateReportTemplate = interval.ShouldUpdateReportTemplates();

            // Update the Interval.
            IntervalManager.UpdateData(lastUpdateUserId, customerId, interval, setAllCompletionStatusesToUnknown);

            if (updateReportTemplate)
            {
                var reportTempateService = ServiceLocator<IReportTemplateServices>.Instance;
                reportTempateService.ResetAllSubjectReportTemplates(lastUpdateUserId, interval.ProjectId);
            }
        }
    }
}
