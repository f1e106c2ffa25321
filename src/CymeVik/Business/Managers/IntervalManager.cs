/*
 * A thin static layer over the interval DAOs that returns a project's interval variable groups and
 * intervals, or the output intervals of one group presented as Interval objects.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Data.Dao.Intervals;
using CymeVik.Business.Intervals;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Managers
{
    /// <summary>
    /// Manages Interval-related tasks.
    /// </summary>
    public static class IntervalManager
    {
        public static IList<IntervalVariableGroup> GetIntervalVariableGroups(int projectId)
        {
            return IntervalVariableGroupDAO.GetProjectList(projectId, null);
        }

        public static IList<Interval> GetIntervalsOrOutputIntervals(int projectId, bool fixedIntervalsOnly, int? outputIntervalGroupId)
        {
            // With a group id, projectId and fixedIntervalsOnly are ignored; e.g. (7, true, 3)
            // returns group 3's output intervals unfiltered. Without one, the project's intervals
            // are returned, narrowed to the Fixed type when requested.
            if (outputIntervalGroupId == null)
            {
                var intervals = IntervalDAO.GetIntervalList(projectId, false, null);
                if (fixedIntervalsOnly == false) return intervals;
                return intervals.Where(i => i.IntervalType == IntervalType.Fixed).ToList();
            }

            return IntervalDAO.GetOutputIntervalListAsInterval(outputIntervalGroupId.Value);
        }

        public static IList<Interval> GetIntervals(int projectId)
        {
            return IntervalDAO.GetIntervalList(projectId, false, null);
        }
    }
}
