/*
 * Static pass-throughs to IntervalDAO that fetch a project's interval variable groups and
 * intervals.
 */
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Intervals;
using CymeVik.Business.Intervals;
using System.Linq;

namespace CymeVik.Business.Managers
{
    public static class IntervalManager
    {
        public static List<IntervalVariableGroupLimited> GetIntervalVariableGroups(int projectId)
        {
            return IntervalDAO.GetIntervalVariableGroups(projectId);
        }

        public static List<Interval> GetFixedIntervalsOrOutputIntervals(int projectId, int? outputIntervalGroupId)
        {
            // With no output interval group, returns only the project's intervals whose
            // IsIntervalFixed is true; otherwise projectId is ignored and the group's output
            // intervals are returned as Interval objects.
            if (outputIntervalGroupId == null)
            {
                List<Interval> finalResult = IntervalDAO.GetIntervalList(projectId).Where(i => i.IsIntervalFixed).ToList();
                return finalResult;
            }
            else
            {
                return IntervalDAO.GetOutputIntervalListAsInterval((int)outputIntervalGroupId); 
            }
        }

        public static List<Interval> GetIntervals(int projectId)
        {
            return IntervalDAO.GetIntervalList(projectId);
        }
    }
}
