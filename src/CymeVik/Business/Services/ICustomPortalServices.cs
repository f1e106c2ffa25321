using System.Collections.Generic;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;

namespace CymeVik.Business.Services
{
    /// <summary>
    /// Only one caller is using this style of service {3abc9527-027c-415d-8cf1-14197e2ea2ab}.
    /// Also consider using {800DF7A7-AD38-42F6-8162-761B2CAE8EEA}.
    /// 
    /// This should only be invoked on a portal that has <see cref="Portal.IsCustomPortal"/>
    ///  set to false.  The
    /// serivces may test for a project or customer-level custom portal and reject functionality.
    /// its not clear if the implementors at the time are the ones that created the custom portal
    /// and the system.   This service allows them to still use the functionality.
    /// </summary>
    public interface ICustomPortalServices
    {
        /// <summary>
        /// Returns intervals that are not fixed to the schedule and can be created for the project.
        /// </summary>
        IList<IInterval> GetCreatableNonFixedIntervals(int projectId);

        /// <summary>
        /// Returns the schedule of encounters for one subject.
        /// </summary>
        EncounterSchedule GetEncounterSchedule(int projectId, int subjectId);
    }
}
