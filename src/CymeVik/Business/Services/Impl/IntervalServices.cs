using System.Collections.Generic;

using CymeVik.Business.Data.Dao.Intervals;
using CymeVik.Business.Intervals;
using CymeVik.Business.Services.Locator;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services.Impl
{
    /// <summary>
    /// Interval service that forwards to the interval data-access classes and rebuilds interval and
    /// screening expressions when they are stale.
    /// </summary>
    public class IntervalServices : IIntervalServices
    {
        /// <summary>
        /// Shared across all instances so that only one thread at a time can rebuild expressions,
        /// whichever interval it is.
        /// </summary>
        private static readonly object RecreateExpressionsLock = new object();

        public void Delete(int intervalId)
        {
            IntervalDAO.Delete(intervalId);
        }

        /// <summary>
        /// Gets an interval.
        /// </summary>
        public Interval Get(int customerId, int projectId, int intervalId, bool includeChildEntities)
        {
            using (var context = new SqlContext())
            {
                // Runs before the reads below so that the expressions loaded into the interval are
                // already rebuilt and not stale.
                ServiceLocator<IIntervalServices>.Instance.RecreateIntervalAndScreeningExpressionIfNeeded(customerId, intervalId, context);

                var interval = IntervalDAO.Get(projectId, intervalId, includeChildEntities, context);
                
                // The expressions are loaded separately from the interval itself, on the same
                // context as the rebuild check.
                interval.IntervalExpression = IntervalDAO.GetIntervalExpression(intervalId, context);
                interval.ScreeningExpression = IntervalDAO.GetScreeningExpression(intervalId, context);

                return interval;
            }
        }

        /// <summary>
        /// Gets the derived data for a single interval or each interval in the project.
        /// </summary>
        public IList<IntervalDerivedData> GetDerivedData(int projectId, int? intervalId, SqlContext context)
        {
            return IntervalDAO.GetIntervalDerivedData(projectId, intervalId, context);
        }

        /// <summary>
        /// Gets the variable groups for an interval.
        /// </summary>
        public IList<IntervalVariableGroup> GetIntervalVariableGroups(int intervalId, SqlContext context)
        {
            return IntervalVariableGroupDAO.GetList(intervalId, context);
        }

        /// <summary>
        /// Gets a list of intervals.
        /// </summary>
        public IList<Interval> GetList(int projectId, bool includeChildEntities, SqlContext context)
        {
            return IntervalDAO.GetIntervalList(projectId, includeChildEntities, context);
        }

        /// <summary>
        /// Gets the interval ID for the anonymous data entry.
        /// </summary>
        public int? GetAnonymousDataEntryIntervalId(int projectId, SqlContext context)
        {
            return IntervalDAO.GetAnonymousDataEntryIntervalId(projectId, context);
        }

        /// <summary>
        /// Gets the interval with setup data.
        /// </summary>
        public CymeVik.Business.IntervalsNS.Interval GetNew(int lastUpdateUserId, int customerId,
            int projectId)
        {
            return IntervalsNS.IntervalManager.SelectSetupDataForAdd(lastUpdateUserId, customerId, projectId);
        }

        /// <summary>
        /// Gets a list of subject-entered variable groups.
        /// </summary>
        public IList<int> GetSubjectEnteredVariableGroupIds(int intervalId)
        {
            return IntervalDAO.GetSubjectEnteredVariableGroupIds(intervalId);
        }

        /// <summary>
        /// Gets an interval as a summary.
        /// </summary>
        public Interval GetSummary(int projectId, int intervalId, SqlContext context)
        {
            return IntervalDAO.Get(projectId, intervalId, false, context);
        }

        /// <summary>
        /// Recreates the interval and screening expression if needed.
        /// </summary>
        public void RecreateIntervalAndScreeningExpressionIfNeeded(int customerId, int intervalId,
            SqlContext context)
        {
            // First check runs without the lock, so the common case where nothing needs rebuilding
            // never waits on other threads.
            if (CymeVik.Data.Dao.IntervalDAO.IntervalOrScreeningExpressionNeedsToBeRecreated(intervalId,
                context))
            {
                lock (RecreateExpressionsLock)
                {
                    // Checked again inside the lock because another thread may have rebuilt the
                    // expressions while this one was waiting.
                    if (CymeVik.Data.Dao.IntervalDAO.IntervalOrScreeningExpressionNeedsToBeRecreated(intervalId,
                        context))
                    {
                        // The rebuild is given no context, so it does not share the caller's
                        // context.
                        IntervalsNS.IntervalManager.RecreateIntervalAndScreeningExpression(customerId,
                            intervalId);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the interval.
        /// </summary>
        public void Update(int lastUpdateUserId, int customerId, IntervalsNS.Interval interval, bool setAllCompletionStatusesToUnknown)
        {
            // Read before UpdateData runs, because the save may change the state that this check
            // depends on.
            var updateTemplates = interval.ShouldUpdateReportTemplates();
            IntervalsNS.IntervalManager.UpdateData(lastUpdateUserId, customerId, interval, setAllCompletionStatusesToUnknown);
            if (updateTemplates)
            {
                // Subject report templates are reset only after the interval is saved, so the
                // reset sees the new interval data.
                ServiceLocator<IReportTemplateServices>.Instance.ResetAllSubjectReportTemplates(lastUpdateUserId, interval.ProjectId);
            }
        }
    }
}
