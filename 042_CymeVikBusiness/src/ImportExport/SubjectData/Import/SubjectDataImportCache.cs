/*
 * Memoizes subject lookups made during import validation, keyed by reference id with
 * case-insensitive comparison. GetEnrollmentStatus drives the chain: it calls
 * GetSubjectFromReferenceId, which first resolves the numeric subject id through
 * GetSubjectIdFromReferenceId and then loads the subject. Each step reaches the database only on a
 * cache miss. IsSubjectInProject and IsSubjectEnrolled are simple tests on that status. The
 * reference ids collected from the subject sheet let encounter rows pass for subjects who are not
 * yet in the project.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
	/// <summary>
	/// A cache assist in import validation
	/// </summary>
	public sealed class SubjectDataImportCache
	{
		/// <summary>
		/// Case-insensitive, so "abc" and "ABC" share one cached entry.
		/// </summary>
		private readonly IDictionary<string, Subject> _referenceIdToSubjectDictionary = new Dictionary<string, Subject>(StringComparer.OrdinalIgnoreCase);
		private readonly IDictionary<string, int> _referenceIdToSubjectIdDictionary = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
		private readonly HashSet<string> _referenceIdsOnSubjectSheet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		private readonly int _customerId;
		private readonly bool _subjectsCanLogin;
		private readonly int _userId;
		private readonly ProjectRoles _projectRoles;

		/// <summary>
		/// When left null, each project-specific id is resolved with a database call.
		/// </summary>
		public IDictionary<string, string> ProjectSpecificIdToReferenceId { get; set; }

		public IDictionary<string, Subject> ReferenceIdToSubjectDictionary
		{
			get { return _referenceIdToSubjectDictionary; }
		}

		public IDictionary<string, int> ReferenceIdToSubjectIdDictionary
		{
			get { return _referenceIdToSubjectIdDictionary; }
		}

		public HashSet<string> ReferenceIdsOnSubjectSheet
		{
			get { return _referenceIdsOnSubjectSheet; }
		}

		public SubjectDataImportCache(int userId, int customerId, bool subjectsCanLogin, ProjectRoles projectRoles)
		{
			_userId = userId;
			_customerId = customerId;
			_subjectsCanLogin = subjectsCanLogin;
			_projectRoles = projectRoles;
		}

		/// <summary>
		/// Leaves ProjectSpecificIdToReferenceId untouched.
		/// </summary>
		internal void Clear()
		{
			_referenceIdToSubjectDictionary.Clear();
			_referenceIdToSubjectIdDictionary.Clear();
			_referenceIdsOnSubjectSheet.Clear();
		}

		internal string GetReferenceIdFromProjectSpecificId(string projectSpecificId)
		{
			// ---- Get the referenceId using the project specific id.
			if (ProjectSpecificIdToReferenceId == null) /* fallback */
			{
				return ProjectSubjectManager.GetReferenceIdFromProjectSpecificId(_projectRoles.ProjectId, projectSpecificId);
			}

			// TryGetValue leaves this null when the id is absent, so a miss returns null instead
			// of querying the database.
			string currentScreeningSubjectReferenceId; /* if we don't find subject we don't add new subject */
			ProjectSpecificIdToReferenceId.TryGetValue(projectSpecificId, out currentScreeningSubjectReferenceId);

			return currentScreeningSubjectReferenceId;
		}

	   internal Subject GetSubjectFromReferenceId(string referenceId)
		{
			Subject subject;

			// Whatever SubjectManager returns is stored, null included, so each reference id is
			// loaded at most once.
			if (!_referenceIdToSubjectDictionary.TryGetValue(referenceId, out subject))
			{
				// This is int.MinValue when the reference id has no subject, and that value is
				// passed to SelectData unchanged.
				int subjectId = GetSubjectIdFromReferenceId(referenceId);

				subject = SubjectManager.SelectData(_userId, _projectRoles, subjectId, _subjectsCanLogin);
				_referenceIdToSubjectDictionary.Add(referenceId, subject);
			}

			return subject;
		}

		internal int GetSubjectIdFromReferenceId(string referenceId)
		{
			int subjectId;

			if (_referenceIdToSubjectIdDictionary.TryGetValue(referenceId, out subjectId))
				return subjectId;

			// Misses are not stored, so an unknown reference id is looked up again on every call
			// and yields int.MinValue each time.
			int? dbSubjectId = SubjectManager.GetSubjectIdFromReferenceId(_customerId, referenceId);

			// ---- The reference id might not exist in the database...
			if (dbSubjectId == null)
				return int.MinValue;

			_referenceIdToSubjectIdDictionary.Add(referenceId, dbSubjectId.Value);
			return dbSubjectId.Value;
		}

		/// <summary>
		/// Any status other than Unknown counts, including Deleted and Screening.
		/// </summary>
		internal bool IsSubjectInProject(string referenceId)
		{
			EnrollmentStatus status = GetEnrollmentStatus(referenceId);

			return status != EnrollmentStatus.Unknown;
		}

		internal bool IsSubjectEnrolled(string referenceId)
		{
			EnrollmentStatus status = GetEnrollmentStatus(referenceId);

			return status == EnrollmentStatus.Enrollned;
		}

		internal bool VerifyNewSubjectIsOnSubjectSheet(string referenceId, string sheetName, ImportActionPlan actionPlan)
		{
			if (!_referenceIdsOnSubjectSheet.Contains(referenceId))
			{
				actionPlan.AddError(new ValidationMessage("SubjectImport.SubjectNotInOrAddedToProject",
					referenceId, "Subject", sheetName));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Performs the same subject-sheet membership check and raises the same error as
		/// VerifyNewSubjectIsOnSubjectSheet.
		/// </summary>
		internal bool IfScreeningIsSubjectEnrolled(string referenceId, string sheetName, ImportActionPlan actionPlan)
		{
			if (!_referenceIdsOnSubjectSheet.Contains(referenceId))
			{
				actionPlan.AddError(new ValidationMessage("SubjectImport.SubjectNotInOrAddedToProject",
					referenceId, "Subject", sheetName));
				return false;
			}
			return true;
		}

		internal EnrollmentStatus GetEnrollmentStatus(string referenceId)
		{
			Subject subject = GetSubjectFromReferenceId(referenceId);

			// A subject that could not be loaded, or one without an enrollment, reports Unknown,
			// which IsSubjectInProject treats as not in the project.
			if (subject == null || subject.Enrollment == null)
				return EnrollmentStatus.Unknown;

			return subject.Enrollment.EnrollmentStatus;
		}
	}
}
