/*
 * Decides and applies one subject's enrollment state within one project, on behalf of one user.
 * Each instance wraps a ProjectSubjectLegacy, either built from the user's role assignments or
 * passed in. The Can… properties combine that object's EnrollmentStatus with the project's
 * screening and randomization settings to say which transition is allowed. Enroll, Screen,
 * SetScreeningStatus, UnEnroll and Unscreen then change the subject's status fields or delete it.
 * These actions do not re-check the Can… properties, so callers read those first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Core;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;

namespace CymeVik.Business.SubjectsNS
{
    public sealed class Enrollment
    {
        /// <summary>
        /// Stays null when a public constructor receives null or empty roles, or when the first
        /// constructor gets a null project; EnrollmentStatus then reports NotInProject.
        /// </summary>
        private readonly ProjectSubjectLegacy _projectSubject;
        private readonly IList<UserRoleAssignment> _projectRoles;
        private readonly ProjectValue _projectValue;
        private readonly int _subjectId;
        private readonly int _userId;

        public bool CanEnrollSubject
        {
            get
            {
                // Randomized projects never enroll directly; they go through CanRandomizeSubject,
                // which applies the same status rules.
                if (_projectValue.UseRandomization) return false;

                // A subject not yet in the project can be enrolled only when the project skips
                // screening. In a screened project a subject needs PassedScreening, so
                // NotInProject gives false and InScreening gives false.
                if (EnrollmentStatus == EnrollmentStatus.NotInProject)
                {
                    return !(_projectValue.AreSubjectsScreened);
                }
                return EnrollmentStatus == EnrollmentStatus.PassedScreening;
            }
        }

        public bool CanRandomizeSubject
        {
            get
            {
                // Randomization must be both switched on and configured. After that the status
                // rules match CanEnrollSubject.
                if (!_projectValue.UseRandomization || !_projectValue.IsRandomizationConfigured)
                    return false;

                if (EnrollmentStatus == EnrollmentStatus.NotInProject)
                {
                    return !(_projectValue.AreSubjectsScreened);
                }
                return EnrollmentStatus == EnrollmentStatus.PassedScreening;
            }
        }

        /// <summary>
        /// We need to determine if a subject can be screened.
        /// </summary>
        public bool CanScreenSubject
        {
            get
            {
                // Only subjects not yet in a screened project qualify. When the project uses
                // randomization, screening also waits until randomization is configured.
                return (EnrollmentStatus == EnrollmentStatus.NotInProject) && 
                    _projectValue.AreSubjectsScreened &&
                    (_projectValue.UseRandomization ? _projectValue.IsRandomizationConfigured : true);
            }
        }

        public bool CanUnEnrollSubject
        {
            get
            {
                // Only enrolled subjects in non-randomized projects qualify. Randomized projects
                // use CanUnRandomizeSubject instead.
                if (!IsEnrolled || _projectValue.UseRandomization) return false;

                // With a screening encounter present, a follow-up encounter blocks un-enrolling.
                // So does a screening outcome that itself resolves to Enrolled.
                if (ProjectSubject.HasScreeningEncounter)
                {
                    if (_projectSubject.HasFollowUpEncounter)
                        return false;
                    return (EncounterManager.GetEffectiveScreeningEnrollmentStatus(_projectValue.ProjectId, _subjectId) !=
                            EnrollmentStatus.Enrolled);
                }

                // Without a screening encounter, any follow-up encounter or non-encounter data
                // blocks un-enrolling.
                return !_projectSubject.HasFollowUpEncounter && !_projectSubject.HasNonEncounterData;
            }
        }

        public bool CanUnRandomizeSubject
        {
            get
            {
                // Mirrors CanUnEnrollSubject for randomized projects, with the same encounter and
                // data checks.
                if (!IsEnrolled || 
                    !_projectValue.UseRandomization) return false;

                if (ProjectSubject.HasScreeningEncounter)
                {
                    if (_projectSubject.HasFollowUpEncounter)
                        return false;
                    return (EncounterManager.GetEffectiveScreeningEnrollmentStatus(_projectValue.ProjectId, _subjectId) !=
                            EnrollmentStatus.Enrolled);
                }

                return !_projectSubject.HasFollowUpEncounter && !_projectSubject.HasNonEncounterData;
            }
        }
        public bool CanUnScreenSubject
        {
            get
            {
                // A subject can leave screening only while still InScreening and before any
                // screening encounter or non-encounter data is recorded.
                return (IsInScreening && !_projectSubject.HasScreeningEncounter && !_projectSubject.HasNonEncounterData);
            }
        }

        public EnrollmentStatus EnrollmentStatus
        {
            get
            {
                // A missing subject object counts as not in the project, so the status-based
                // checks above still work without one.
                return _projectSubject != null ? _projectSubject.EnrollmentStatus : EnrollmentStatus.NotInProject;
            }
        }

        public bool HasFollowUpEncounter
        {
            get { return _projectSubject.HasFollowUpEncounter; }
        }

        public bool IsInProject { get { return EnrollmentStatus != EnrollmentStatus.NotInProject;} }

        public ProjectSubjectLegacy ProjectSubject { get { return _projectSubject; } }

        public bool IsEnrolled { get { return EnrollmentStatus == EnrollmentStatus.Enrolled; } }

        private bool IsInScreening { get { return EnrollmentStatus == EnrollmentStatus.InScreening; } }

        public ProjectValue Project { get { return _projectValue; } }

        public IList<UserRoleAssignment> ProjectRoles { get { return _projectRoles; } }

        public Enrollment(int userId, int subjectId, IList<UserRoleAssignment> userProjectRoles, ProjectValue project)
        {
            _userId = userId;
            _projectRoles = userProjectRoles;
            _subjectId = subjectId;
            _projectValue = project;

            // The subject object is built only when roles and a project are both present. Without
            // them, Enroll and Screen throw.
            if (userProjectRoles != null && userProjectRoles.Count > 0 && project != null)
            {
                _projectSubject = CreateProjectSubject();
            }
        }

        public Enrollment(int userId, int subjectId, IList<UserRoleAssignment> projectRoles)
        {
            _userId = userId;
            _projectRoles = projectRoles;
            _subjectId = subjectId;

            if (projectRoles != null && projectRoles.Count > 0)
            {
                // Assumes all roles belong to one project. The first role's ProjectId must have a
                // value, because Value on an empty nullable throws.
                _projectValue = ProjectValueCache.GetValue(projectRoles[0].ProjectId.Value);

                _projectSubject = CreateProjectSubject();
            }
        }

        internal Enrollment(int userId, IList<UserRoleAssignment> projectRoles, ProjectSubjectLegacy projectSubject)
        {
            _userId = userId;
            _projectRoles = projectRoles;
            // Uses the supplied subject as it is, so CreateProjectSubject and its site choice are
            // skipped.
            _projectValue = ProjectValueCache.GetValue(projectSubject.ProjectId);
            _subjectId = projectSubject.SubjectId;
            _projectSubject = projectSubject;
        }

        public void Enroll()
        {
            if(_projectSubject == null)
            {
                throw new Exception("Attempt to enroll subject but Enrollment object created without ProjectValue object");
            }
            _projectSubject.EnrollmentStatus = EnrollmentStatus.Enrolled;
            // Stamps local time. UnEnroll clears this date again in screened projects.
            _projectSubject.EnrollmentDate = DateTime.Now;
        }

        public void Screen()
        {
            if (_projectSubject == null)
            {
                throw new Exception("Attempt to screen subject but Enrollment object created without ProjectValue object");
            }
            _projectSubject.EnrollmentStatus = EnrollmentStatus.InScreening;
        }

        public void SetScreeningStatus(EnrollmentStatus newStatus)
        {
            // Routing Enrolled through Enroll makes sure the enrollment date is set. Any other
            // status only changes the status field.
            if (newStatus == EnrollmentStatus.Enrolled)
            {
                Enroll();
            }
            else
            {
                ProjectSubject.EnrollmentStatus = newStatus;
            }
        }

        public void UnEnroll(string changeReason)
        {
            var effectiveScreeningStatus = EnrollmentStatus.NotSet;

            // if we are not screening don't bother with the database call because we're not going to use the return value.
            if(_projectValue.AreSubjectsScreened)
            {
                effectiveScreeningStatus = EncounterManager.GetEffectiveScreeningEnrollmentStatus(_projectValue.ProjectId, _subjectId);
                // When no status comes back from the screening encounter, the subject falls back
                // to InScreening instead of being left NotSet.
                if (effectiveScreeningStatus == EnrollmentStatus.NotSet)
                {
                    effectiveScreeningStatus = EnrollmentStatus.InScreening;
                }
            }

            UnEnroll(effectiveScreeningStatus, changeReason);
        }

        public void UnEnroll(EnrollmentStatus effectiveScreeningStatus, string changeReason)
        {
            // The reason is recorded before either branch, so it is already set when the subject
            // is deleted.
            ProjectSubject.EnrollmentDateChangeReason = changeReason;
            if (_projectValue.AreSubjectsScreened)
            {
                // In a screened project a subject is never dropped from the project. For example,
                // NotInProject becomes InScreening, and the enrollment date, treatment group and
                // randomization id are cleared.
                if (effectiveScreeningStatus == EnrollmentStatus.NotInProject)
                    effectiveScreeningStatus = EnrollmentStatus.InScreening;
                _projectSubject.EnrollmentStatus = effectiveScreeningStatus;
                _projectSubject.ChangeReason = changeReason;
                _projectSubject.EnrollmentDate = null;
                _projectSubject.TreatmentGroup = null;
                _projectSubject.RandomizationId = null;
            }
            else
            {
                // Without screening there is no earlier state to return to, so un-enrolling
                // removes the subject record.
                _projectSubject.Delete(changeReason);
            }

        }

        public void Unscreen(string changeReason)
        {
            // Sets the screening reason on the subject before Delete runs.
            ProjectSubject.ScreeningDateChangeReason = changeReason;
            _projectSubject.Delete(changeReason);
        }

        internal bool WasSubjectAutoEnrolledByThisEncounter(IntervalsNS.EncounterHolder encounterHolder)
        {
            // Non-enrolled subjects return early. Otherwise the check reads only the first
            // encounter row of the holder's data set.
            if (ProjectSubject.EnrollmentStatus != EnrollmentStatus.Enrolled)
            {
                return false;                
            }

            //  See if we can find an original value for the encounter in the encounterHolder
            //  indicating that it was actually changed to be enrolled
            return encounterHolder.EncounterDataSet.Encounter[0].GetOriginalIntValue(encounterHolder.EncounterDataSet.Encounter.EnrollmentStatusIdColumn) == (int)EnrollmentStatus.Enrolled;
        }

        /// <summary>
        /// Chooses the site for the new subject. A SubjectManagement role with a site wins;
        /// otherwise a Randomize role with a site is used; otherwise int.MinValue.
        /// </summary>
        private ProjectSubjectLegacy CreateProjectSubject()
        {
            int? siteId = null;

            // Example: roles of SubjectManagement with a null site and Randomize at site 7 fail
            // this test. The next check then picks site 7.
            if(ProjectRoles.Any(r => r.Role == UserRole.SubjectManagement && r.SiteId != null))
            {
                siteId = GetFirstSiteForRole(UserRole.SubjectManagement);
            }

            if (siteId == null) // if the user has only randomize role
            {
                if (ProjectRoles.Any(r => r.Role == UserRole.Randomize && r.SiteId != null))
                {
                    siteId = GetFirstSiteForRole(UserRole.Randomize);
                }
            }

            // Filling in the fallback here means siteId.Value below cannot throw.
            siteId = siteId ?? int.MinValue;

            return new ProjectSubjectLegacy(_userId, _subjectId, _projectValue, siteId.Value, _projectRoles);
        }

        /// <summary>
        /// Returns the site of the first matching role in list order. Later roles with other sites
        /// are ignored.
        /// </summary>
        private int GetFirstSiteForRole(UserRole role)
        {
            // First() throws when the user holds the role only with null sites; callers check
            // for a role with a site before calling.
            return _projectRoles.Where(r => r.Role == role && r.SiteId != null).Select(r => r.SiteId.Value).First();
        }
    }
}
