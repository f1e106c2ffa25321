/*
 * Caches lookups that stay valid from one import row to the next, so repeated rows for the same
 * subject don't repeat manager calls. Reference IDs are resolved to subject IDs, and then to
 * Subject objects, on first use through SubjectManager and kept for later rows. Enrollment checks
 * are built on that subject lookup. Encounter lists are cached per subject ID from
 * EncounterManager. Reference ID keys compare without regard to case.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
    /// <summary>
    /// Provides data specific to a customer and project that needs to persist from one row to the next during an import.
    /// </summary>
    public sealed class SubjectDataImportCache
    {
        #region Private Fields

        private readonly int _customerId;
        private readonly int _projectId;
        private readonly bool _subjectsCanLogin;
        private readonly int _userId;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// When this is null, each call resolves a project-specific ID through
        /// ProjectSubjectManager. When it is set, only this map is consulted, and its key
        /// comparison is whatever the supplied dictionary uses.
        /// </summary>
        public IDictionary<string, string> ProjectSpecificIdToReferenceId { get; set; }

        public IDictionary<string, Subject> ReferenceIdToSubjectDictionary { get; } =
            new Dictionary<string, Subject>(StringComparer.OrdinalIgnoreCase);

        public IDictionary<string, int> ReferenceIdToSubjectIdDictionary { get; } =
            new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        public HashSet<string> ReferenceIdsOnSubjectSheet { get; } =
            new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        #endregion Public Properties

        #region Private Fields

        private readonly IDictionary<int, IList<EncounterDataSet.EncounterRow>> _subjectIdToEncounterList =
            new Dictionary<int, IList<EncounterDataSet.EncounterRow>>();

        private readonly IList<UserRoleAssignment> _projectRoles;

        #endregion Private Fields

        #region Constructor

        public SubjectDataImportCache(int userId, int customerId, bool subjectsCanLogin, IList<UserRoleAssignment> projectRoles)
        {
            _userId = userId;
            _customerId = customerId;
            // Only the first role assignment supplies the project. Null or empty roles, or a null
            // ProjectId, give 0, which is then passed to the encounter and project-subject
            // lookups.
            _projectId = projectRoles == null || projectRoles.Count == 0 ? 0 : projectRoles[0].ProjectId.GetValueOrDefault();
            _subjectsCanLogin = subjectsCanLogin;
            _projectRoles = projectRoles;
        }

        #endregion Constructor

        #region Internal Methods

        /// <summary>
        /// Resets only the three reference-ID collections. The encounter cache and
        /// ProjectSpecificIdToReferenceId are kept.
        /// </summary>
        internal void Clear()
        {
            ReferenceIdToSubjectDictionary.Clear();
            ReferenceIdToSubjectIdDictionary.Clear();
            ReferenceIdsOnSubjectSheet.Clear();
        }

        /// <summary>
        /// Each subject's encounters are loaded once. Later calls return the same list instance, so
        /// changes made to it by a caller are seen by later rows.
        /// </summary>
        internal IList<EncounterDataSet.EncounterRow> GetEncounterList(int subjectId)
        {
            if (_subjectIdToEncounterList.TryGetValue(subjectId, out var encounterList))
            {
                return encounterList;
            }

            encounterList = EncounterManager.SelectListData(_projectId, subjectId, true);
            _subjectIdToEncounterList.Add(subjectId, encounterList);

            return encounterList;
        }

        internal string GetReferenceIdFromProjectSpecificId(string projectSpecificId)
        {
            if (ProjectSpecificIdToReferenceId == null)
            {
                return ProjectSubjectManager.GetReferenceIdFromProjectSpecificId(_projectId, projectSpecificId);
            }

            // On a miss TryGetValue leaves referenceId null, so an unknown ID returns null and
            // does not fall back to the manager.
            ProjectSpecificIdToReferenceId.TryGetValue(projectSpecificId, out var referenceId);

            return referenceId;
        }

        internal Subject GetSubjectFromReferenceId(string referenceId)
        {
            if (!ReferenceIdToSubjectDictionary.TryGetValue(referenceId, out var subject))
            {
                // For an unknown reference ID this yields int.MinValue, which is still passed to
                // SelectData. Whatever comes back, including null, is cached, so that reference ID
                // is not looked up again.
                var subjectId = GetSubjectIdFromReferenceId(referenceId);

                subject = SubjectManager.SelectData(_userId, _projectRoles, subjectId, _subjectsCanLogin);

                ReferenceIdToSubjectDictionary.Add(referenceId, subject);
            }

            return subject;
        }

        internal int GetSubjectIdFromReferenceId(string referenceId)
        {
            if (ReferenceIdToSubjectIdDictionary.TryGetValue(referenceId, out var subjectId))
            {
                return subjectId;
            }

            var id = SubjectManager.GetSubjectIdFromReferenceId(_customerId, referenceId);

            // Misses are not cached, so each later call queries again. Callers must treat
            // int.MinValue as "not found".
            if (!id.HasValue)
            {
                // The subject doesn't exist so don't add it to this dictionary
                return int.MinValue;
            }

            ReferenceIdToSubjectIdDictionary.Add(referenceId, id.Value);

            return id.Value;
        }

        internal bool IsSubjectInProject(string referenceId)
        {
            return GetEnrollmentStatus(referenceId) != EnrollmentStatus.NotInProject;
        }

        internal bool IsSubjectEnrolled(string referenceId)
        {
            return GetEnrollmentStatus(referenceId) == EnrollmentStatus.Enrolled;
        }

        internal EnrollmentStatus GetEnrollmentStatus(string referenceId)
        {
            // A null subject or a null enrollment counts as NotInProject. For such a reference ID,
            // IsSubjectInProject and IsSubjectEnrolled both return false.
            var enrollmentStatus = GetSubjectFromReferenceId(referenceId)?.Enrollment?.EnrollmentStatus;

            return enrollmentStatus ?? EnrollmentStatus.NotInProject;
        }

        #endregion Internal Methods
    }
}
