/*
 * Builds participant portal schedule data: it lists a project's creatable non-fixed intervals, or
 * assembles one subject's encounter schedule. The schedule pairs the project value from the cache
 * service with interval encounters chosen by the subject's enrollment status and the project's
 * customer id.
 */
using System.Collections.Generic;
using System.Web;
using CymeVik.Business.Config;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Customers;
using CymeVik.Business.Data.Dao.Intervals;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.Portals;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Caches;
using CymeVik.Data.Core;
using IntervalManager = CymeVik.Business.IntervalsNS.IntervalManager;
using SubjectDAO = CymeVik.Business.Data.Dao.Subjects.SubjectDAO;

namespace CymeVik.Business.Services.Impl
{
    /// <summary>
    /// Schedule lookups for participant-facing portal pages.
    /// </summary>
    public class CustomPortalServices : ICustomPortalServices
    {
        public const string PortalFileMatchPrefix = "/p/";

        public IList<IInterval> GetCreatableNonFixedIntervals(int projectId)
        {
            return IntervalDAO.GetCreatableNonFixedIntervals(projectId);
        }

        /// <summary>
        /// Builds the subject's visit schedule from cached project data and the intervals open for
        /// data entry.
        /// </summary>
        public EncounterSchedule GetEncounterSchedule(int projectId, int subjectId)
        {
            // The cached project supplies the customer id for interval selection and is handed to
            // the schedule, so a null value here throws when CustomerId is read.
            var project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);

            // Declared outside the using block so the selected encounters outlive the context and
            // the schedule is built after it is disposed.
            IntervalEncounterCollection intervalEncounterCollection;
            // The enrollment status lookup and the interval selection both run on this one
            // context.
            using (var sqlContext = new SqlContext(false))
            {
                var enrollmentStatus = SubjectDAO.GetEnrollmentStatus(
                    projectId,
                    subjectId,
                    sqlContext);

                // NotSet is treated as NotInProject when selecting intervals, so both states
                // yield the same schedule.
                if (enrollmentStatus == EnrollmentStatus.NotSet)
                    enrollmentStatus = EnrollmentStatus.NotInProject;

                intervalEncounterCollection = IntervalManager.SelectIntervalEncountersForSubjectDataEntry(
                    project.CustomerId,
                    projectId,
                    subjectId,
                    enrollmentStatus,
                    sqlContext);
            }

            return new EncounterSchedule(project, intervalEncounterCollection);
        }
    }
}
