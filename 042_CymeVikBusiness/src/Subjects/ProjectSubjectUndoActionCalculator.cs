/*
 * Decides which undo actions apply to one subject in one project, using flags fixed at
 * construction: whether enrollment can be withdrawn, whether screening can be withdrawn, and
 * whether the subject has any recorded data. Every decision reads only the readonly fields, except
 * CanUnenroll, which may also query the effective screening enrollment status through the supplied
 * context.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;

namespace CymeVik.Business.Subjects
{
    public class ProjectSubjectUndoActionCalculator
    {
        private readonly bool _areSubjectsScreened;
        private readonly EnrollmentStatus _enrollmentStatus;
        private readonly bool _hasFollowUpEncounter;
        private readonly bool _hasProjectData;
        private readonly bool _hasScreeningEncounter;
        private readonly int _projectId;
        private readonly int _subjectId;

        public ProjectSubjectUndoActionCalculator(bool areSubjectsScreened, EnrollmentStatus enrollmentStatus, bool hasFollowUpEncounter, bool hasProjectData, bool hasScreeningEncounter, int projectId, int subjectId)
        {
            _areSubjectsScreened = areSubjectsScreened;
            _enrollmentStatus = enrollmentStatus;
            _hasFollowUpEncounter = hasFollowUpEncounter;
            _hasProjectData = hasProjectData;
            _hasScreeningEncounter = hasScreeningEncounter;
            _projectId = projectId;
            _subjectId = subjectId;
        }

        /// <summary>
        /// Returns false when a follow-up encounter exists or the status is not Enrolled. When
        /// subjects are screened, the effective screening status from the database decides, and
        /// Enrolled blocks. Otherwise any project data blocks. The context is used only on the
        /// screened path. Example: Enrolled, no follow-up, screened, and a screening status other
        /// than Enrolled gives true.
        /// </summary>
        public bool CanUnenroll(SqlContext context)
        {
            if (_hasFollowUpEncounter || _enrollmentStatus != EnrollmentStatus.Enrolled)
            {
                return false;
            }
            if (_areSubjectsScreened)
            {
                var screeningEnrollmentStatus = EncounterDAO.GetEffectiveScreeningEnrollmentStatus(_projectId, _subjectId, context);
                if (screeningEnrollmentStatus == EnrollmentStatus.Enrolled)
                {
                    return false;
                }
            }
            else if (_hasProjectData)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True only when screening is in use, no screening encounter or project data exist, and
        /// the subject is still at Screened.
        /// </summary>
        public bool CanUnscreen()
        {
            return _areSubjectsScreened && !_hasScreeningEncounter && !_hasProjectData && _enrollmentStatus == EnrollmentStatus.Screened;
        }

        public bool HasData()
        {
            return _hasFollowUpEncounter || _hasProjectData || _hasScreeningEncounter;
        }
    }
}
