/*
 * Contract for a subject's encounter schedule and a project's creatable non-fixed intervals.
 */
using System.Collections.Generic;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;

namespace CymeVik.Business.Services
{
    public interface ICustomPortalServices
    {
        List<IInterval> GetCreatableNonFixedIntervals(int projectId);
        EncounterSchedule GetEncounterSchedule(int updateUserId, int projectId, int subjectId);
    }
}
