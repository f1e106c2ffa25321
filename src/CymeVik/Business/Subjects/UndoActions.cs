/*
 * Decides, from enrollment facts gathered by the caller, whether a subject's enrollment or
 * screening in a project can be undone, and whether any data exists for it.
 * ProjectSubjectUndoActionCalculator takes all its inputs once in the constructor and keeps them
 * read-only. CanUnscreen and HasData work only from those stored flags, while CanUnenroll may also
 * query the database through the SqlContext it is handed. ProjectIdSubjectId is a separate
 * immutable pair of ids.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;

namespace CymeVik.Business.Subjects
{
    /// <summary>
    /// Has no Equals or GetHashCode override, so two instances holding the same ids are still
    /// different keys in a dictionary or set.
    /// </summary>
    public class ProjectIdSubjectId
    {
        private readonly int _projectId;

        public int ProjectId => _projectId;

        private readonly int _subjectId;

        public int SubjectId => _subjectId;

        public ProjectIdSubjectId(int projectId, int subjectId)
        {
            _projectId = projectId;
            _subjectId = subjectId;
        }
    }

    public class ProjectSubjectUndoActionCalculator
    {
        private readonly bool _areSubjectsScreened;
        private readonly EnrollmentStatus _enrollmentStatus;
        private readonly bool _hasFollowUpEncounter;
        private readonly bool _hasProjectData;
        private readonly bool _hasScreeningEncounter;
        private readonly int _projectId;
        private readonly int _subjectId;

        public ProjectSubjectUndoActionCalculator(
            bool areSubjectsScreened, 
            EnrollmentStatus enrollmentStatus, 
            bool hasFollowUpEncounter,
            bool hasProjectData, 
            bool hasScreeningEncounter,
            int projectId, 
            int subjectId)
        {
            _areSubjectsScreened = areSubjectsScreened;
            _enrollmentStatus = enrollmentStatus;
            _hasFollowUpEncounter = hasFollowUpEncounter;
            _hasProjectData = hasProjectData;
            _hasScreeningEncounter = hasScreeningEncounter;
            _projectId = projectId;
            _subjectId = subjectId;
        }

        public bool CanUnenroll(SqlContext context)
        {
            // A follow-up encounter, or any status other than Enrolled, rules out unenrolling
            // before any database work is done.
            if (_hasFollowUpEncounter || _enrollmentStatus != EnrollmentStatus.Enrolled)
            {
                return false;
            }

            if (_areSubjectsScreened)
            {
                // Reached only when subjects are screened, so this is the one path that uses the
                // context. A screening record whose effective status is still Enrolled blocks the
                // undo.
                EnrollmentStatus effectiveScreeningEnrollmentStatus =
                    EncounterDAO.GetEffectiveScreeningEnrollmentStatus(_projectId, _subjectId, context);

                bool screeningEnrollmentSaysEnrolled =
                    effectiveScreeningEnrollmentStatus == EnrollmentStatus.Enrolled;
                if (screeningEnrollmentSaysEnrolled)
                {
                    return false;
                }
            }
            else
            {
                // Subjects are enrolled, but there are no screening encounters
                // The only way to undo is if no project data exists
                if (_hasProjectData)
                {
                    return false;
                }
            }

            // For example, in a screened project whose effective screening status is InScreening,
            // this returns true even when project data exists, because _hasProjectData is checked
            // only on the unscreened path.
            return true;
        }

        /// <summary>
        /// Screening can only be undone when no screening encounter and no project data exist.
        /// This logic does not involve the eight month follow-up.
        /// </summary>
        public bool CanUnscreen()
        {
            // Reads only constructor flags, with no database access. All four conditions must
            // hold, so a project whose subjects are not screened never allows it.
            return _areSubjectsScreened
                   && !_hasScreeningEncounter
                   && !_hasProjectData
                   && _enrollmentStatus == EnrollmentStatus.InScreening;
        }

        public bool HasData()
        {
            // True when any of the three data flags is set; the enrollment status and whether
            // subjects are screened do not affect the result.
            return _hasFollowUpEncounter
                   || _hasProjectData
                   || _hasScreeningEncounter;
        }
    }
}
