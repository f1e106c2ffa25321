using System;
using System.Collections.Generic;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Imports.SubjectData
{
    /// <summary>
    /// Holds cached objects from an import job that may be expensive to pull down from the database.
    /// </summary>
    public sealed class SubjectDataImportCache
    {
        /// <summary>
        /// All three lookups ignore case using the current culture, so "ab1" and "AB1" are the same
        /// reference ID here.
        /// </summary>
        private readonly IDictionary<string, Subject> _referenceIdToSubjectDictionary = new Dictionary<string, Subject>(StringComparer.CurrentCultureIgnoreCase);
        private readonly IDictionary<string, int> _referenceIdToSubjectIdDictionary = new Dictionary<string, int>(StringComparer.CurrentCultureIgnoreCase);
        private readonly HashSet<string> _referenceIdsOnSubjectSheet = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);
        private readonly int _customerId;
        private readonly bool _subjectsCanLogin;
        private readonly int _userId;
        private readonly ProjectRoles _projectRoles;

        /// <summary>
        /// Gets or sets a dictionary to use in cases where we are doing a nightly sync and where it is likely that we will hit the database with a lot of these queries.
        /// </summary>
        public IDictionary<string, string> ProjectSpecificIdToReferenceId { get; set; }

        /// <summary>
        /// Gets a dictionary of reference ID to subjects that may be used in an import to prevent unneeded database access.
        /// </summary>
        public IDictionary<string, Subject> ReferenceIdToSubjectDictionary
        {
            get { return _referenceIdToSubjectDictionary; }
        }

        /// <summary>
        /// Gets a dictionary of subject IDs by reference ID that may be used in an import to prevent unneeded database access.
        /// </summary>
        public IDictionary<string, int> ReferenceIdToSubjectIdDictionary
        {
            get { return _referenceIdToSubjectIdDictionary; }
        }

        /// <summary>
        /// Gets a hash set of reference IDs that exist on the subject sheet.  This allows us to detect duplicate reference IDs on the subject sheet.
        /// </summary>
        public HashSet<string> ReferenceIdsOnSubjectSheet
        {
            get { return _referenceIdsOnSubjectSheet; }
        }

        /// <summary>
        /// Instantiates a new instance of the SubjectDataImportCache class.
        /// </summary>
        /// <param name="userId">The ID of the current user.</param>
        /// <param name="customerId">the ID of the current customer.</param>
        /// <param name="subjectsCanLogin">True if subjects can login; otherwise false.</param>
        /// <param name="projectRoles">The current project role.</param>
        public SubjectDataImportCache(int userId, int customerId, bool subjectsCanLogin, ProjectRoles projectRoles)
        {
            _userId = userId;
            _customerId = customerId;
            _subjectsCanLogin = subjectsCanLogin;
            _projectRoles = projectRoles;
        }

        /// <summary>
        /// Clear the all the dictionaries from this class.
        /// </summary>
        internal void Clear()
        {
            _referenceIdToSubjectDictionary.Clear();
            _referenceIdToSubjectIdDictionary.Clear();
            _referenceIdsOnSubjectSheet.Clear();
        }

        /// <summary>
        /// Gets the reference ID associated with the project specific ID.  Will return null of the reference ID does not exist.
        /// </summary>
        internal string GetReferenceIdFromProjectSpecificId(string projectSpecificId)
        {
            // With no preloaded map, every call queries the database. With a map, a missing entry
            // returns null and never falls back to the database.
            if (ProjectSpecificIdToReferenceId == null)
            {
                return ProjectSubjectManager.GetReferenceIdFromProjectSpecificId(_projectRoles.ProjectId, projectSpecificId);
            }
            string referenceId;
            ProjectSpecificIdToReferenceId.TryGetValue(projectSpecificId, out referenceId);
            return referenceId;
        }

        /// <summary>
        /// Gets the subject object from the specified reference ID.  This is the equivalent of calling SubjectManager.SelectData().
        /// </summary>
        internal Subject GetSubjectFromReferenceId(string referenceId)
        {
            Subject subject;
            // Whatever SelectData returns is cached, including null, so a missing subject is not
            // queried again.
            if (!_referenceIdToSubjectDictionary.TryGetValue(referenceId, out subject))
            {
                // If the reference ID is unknown, this yields int.MinValue, and that value is
                // still passed to SelectData.
                int subjectId = GetSubjectIdFromReferenceId(referenceId);
                subject = SubjectManager.SelectData(_userId, _projectRoles, subjectId, _subjectsCanLogin);
                _referenceIdToSubjectDictionary.Add(referenceId, subject);
            }
            return subject;
        }

        /// <summary>
        /// Gets the subject ID associated with the reference ID.  This is the equivalent of calling SubjectManager.GetSubjectIdFromReferenceId().
        /// </summary>
        internal int GetSubjectIdFromReferenceId(string referenceId)
        {
            int subjectId;
            if (_referenceIdToSubjectIdDictionary.TryGetValue(referenceId,out subjectId))
            {
                return subjectId;
            }
            int? newSubjectId = SubjectManager.GetSubjectIdFromReferenceId(_customerId, referenceId);
            // A missing ID is not cached, so each later call for the same reference ID queries the
            // database again.
            if (!newSubjectId.HasValue)
            {
                // int.MinValue is the "not found" result. Callers must test for it, because it is
                // not a nullable value.
                return int.MinValue;
            }
            _referenceIdToSubjectIdDictionary.Add(referenceId, newSubjectId.Value);
            return newSubjectId.Value;
        }

        /// <summary>
        /// Checks whether the subject is on the active subject sheet.  This will return true if the subject is on the active subject
        /// sheet, otherwise false will be returned.
        /// </summary>
        internal bool IsSubjectInProject(string referenceId)
        {
            EnrollmentStatus status = GetEnrollmentStatus(referenceId);
            // A missing subject or missing enrollment counts as None, so both report "not in
            // project".
            return status != EnrollmentStatus.None;
        }

        /// <summary>
        /// Checks whether the subject has been enrolled in the project.  This will return true if the subject has been
        /// enrolled in the project, otherwise false will be returned.
        /// </summary>
        internal bool IsSubjectEnrolled(string referenceId)
        {
            EnrollmentStatus status = GetEnrollmentStatus(referenceId);
            return status == EnrollmentStatus.Enrolled;
        }

        /// <summary>
        /// Verifies that the subject sheet has already been correctly uploaded, hence the reference ID is in the hash set.
        /// </summary>
        internal bool VerifyNewSubjectIsOnSubjectSheet(string referenceId, string sheetName, ImportActionPlan actionPlan)
        {
            // Depends on the subject sheet having been processed first, to fill
            // ReferenceIdsOnSubjectSheet. Otherwise every subject fails this check.
            if (!_referenceIdsOnSubjectSheet.Contains(referenceId))
            {
                actionPlan.AddError(new Common.Core.Validation.ValidationMessage("SubjectImport.SubjectNotInOrAddedToProject", referenceId, "Subject", sheetName));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Verifies that the subject has been screened for the given project.  This will return true if the subject is on the active subject
        /// sheet and screened, otherwise false will be returned.
        /// </summary>
        internal bool IfScreeningIsSubjectEnrolled(string referenceId, string sheetName, ImportActionPlan actionPlan)
        {
            // Don't need to check what the screening status of the subject is, because that's verified before we get to this method
            if (!_referenceIdsOnSubjectSheet.Contains(referenceId))
            {
                // The check and the error are the same as in VerifyNewSubjectIsOnSubjectSheet. The
                // screening status is assumed to have been checked by the caller.
                actionPlan.AddError(new Common.Core.Validation.ValidationMessage("SubjectImport.SubjectNotInOrAddedToProject", referenceId, "Subject", sheetName));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the enrollment status for the subject.
        /// </summary>
        internal EnrollmentStatus GetEnrollmentStatus(string referenceId)
        {
            // Goes through the cache, so checking status for many rows costs at most one subject
            // load per reference ID that was found.
            Subject subject = GetSubjectFromReferenceId(referenceId);
            if (subject == null || subject.Enrollment == null)
            {
                return EnrollmentStatus.None;
            }
            return subject.Enrollment.EnrollmentStatus;
        }
    }
}
