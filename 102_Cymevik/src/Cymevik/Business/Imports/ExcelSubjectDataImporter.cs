 /*
  * Imports subject and encounter data from an Excel workbook into one project, in two passes.
  * Validate reads every mapped sheet and collects error messages without writing anything. Import
  * runs Validate first and stops before writing if Validate or the mappings report errors. The
  * "Subject" sheet creates or updates subjects, enrolls them, sets login details and stores
  * subject and project-subject variable values. Every other mapped sheet is one interval, and each
  * of its rows becomes an encounter. Case-insensitive caches keyed by reference id are filled
  * during validation and reused by import, and the subjects, enrollments and encounters that are
  * written are recorded so RollbackImport can undo them after an exception.
  */
 using System;
using System.Data;
using System.Data.SqlTypes;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;
using CymeVik.Business.Intervals;
using CymeVik.Business.Projects;
using CymeVik.Business.Subjects;
using CymeVik.Business.Users;
using CymeVik.Business.Variables;
using System.Text.RegularExpressions;

namespace CymeVik.Business.Imports
{
	/// <summary>Utility class to import subject data from an excel spreadsheet.</summary>
	public sealed class ExcelSubjectDataImporter
	{
		#region Private Members

		/// <summary>
		/// Error messages shared by validation, import and rollback. Validate clears the list,
		/// Import appends to it, and both return this same instance.
		/// </summary>
		private readonly IList _errors = new ArrayList();
		private readonly string _changeReason;
		private readonly int _customerId;
		private readonly int _projectId;
		private readonly int _userId;
		private readonly string _excelFileName;
		/// <summary>
		/// When true, blank cells are passed on as empty values, which removes stored values and
		/// makes blank login cells an error. When false, blank cells are skipped.
		/// </summary>
		private readonly bool _treatBlankAsDelete;
		/// <summary>
		/// When true, the completion status of every variable group that received an existing value
		/// is overwritten with UNKNOWN after it has been calculated.
		/// </summary>
		private readonly bool _setUpdatedEntitysStatusToUnknown;
		/// <summary>
		/// When true, a Subject sheet row whose reference id already exists for the customer is
		/// rejected during validation.
		/// </summary>
		private readonly bool _errorIfSubjectExists;
		private readonly ArrayList _warnings = new ArrayList();
		private readonly ExcelSubjectDataImportMappings _excelImportMappings;

		/// <summary>
		/// Reference id to enrollment status in this project, where UNKNOWN marks a subject that is
		/// not in the project. GetEnrollmentStatus fills it lazily during validation and enrollment
		/// updates it. Import does not clear it, so import sees the statuses found by Validate.
		/// </summary>
		private readonly IDictionary _referenceIdToEnrollmentStatusDictionary = CollectionUtils.CreateCaseInsensitiveHashtable();
		/// <summary>
		/// Reference id to subject id, filled by lookups and by subject creation, so that interval
		/// sheets can resolve subjects created earlier in the same import.
		/// </summary>
		private readonly IDictionary _referenceIdToSubjectIdDictionary = CollectionUtils.CreateCaseInsensitiveHashtable();
        /// <summary>
        /// Reference ids seen on the Subject sheet during validation. Used to reject duplicate rows
        /// and to let interval sheets refer to subjects that are not yet in the project.
        /// </summary>
        private readonly IDictionary _referenceIdsOnSubjectSheet = CollectionUtils.CreateCaseInsensitiveHashtable();
        /// <summary>
        /// Subject ids whose rows carried login data during Import, in row order. A subject appears
        /// once per such row.
        /// </summary>
        private readonly List<int> _subjectsWithUserData = new List<int>();

		/// <summary>
		/// Login values and project-specific ids already seen in the current validation pass,
		/// compared case-insensitively, so duplicates inside the spreadsheet are reported before
		/// the database is asked.
		/// </summary>
		private readonly IDictionary _emailAddresses = CollectionUtils.CreateCaseInsensitiveHashtable();
		private readonly IDictionary _userNames = CollectionUtils.CreateCaseInsensitiveHashtable();
		private readonly IDictionary _projectSpecificIds = CollectionUtils.CreateCaseInsensitiveHashtable();

		// List of objects created or modified, to allow for rollback
		private readonly List<int> _subjectsCreated = new List<int>();
		/// <summary>
		/// Subject ids enrolled by this import, so RollbackImport can remove them from the project
		/// again.
		/// </summary>
		private readonly List<int> _subjectsEnrolled = new List<int>();
		/// <summary>
		/// SubjectIdEncounterId pairs for every encounter persisted by this import, including
		/// reused fixed-interval encounters.
		/// </summary>
		private readonly IList _subjectEncountersAdded = new ArrayList();

		#endregion Private Members

		#region Constructors

		public ExcelSubjectDataImporter(
			int userId,
			int customerId,
			int projectId,
			bool treatBlankAsDelete,
			bool errorIfSubjectExists,
			string excelFileName,
			string changeReason,
			bool setUpdatedEntitysStatusToUnknown
		) {
			_userId = userId;
			_customerId = customerId;
			_projectId = projectId;
			_treatBlankAsDelete = treatBlankAsDelete;
			_errorIfSubjectExists = errorIfSubjectExists;
			_excelFileName = excelFileName;
			_changeReason = changeReason;
			_setUpdatedEntitysStatusToUnknown = setUpdatedEntitysStatusToUnknown;
			// The mappings are built from the same user, customer, project and file, and they
			// supply the project settings that every later check reads.
			_excelImportMappings = new ExcelSubjectDataImportMappings(userId, customerId, projectId, excelFileName);
		}

	    // used for testing
        public ExcelSubjectDataImporter(
			string excelFileName,
			string changeReason,
			ExcelSubjectDataImportMappings mappings,
			IDictionary referenceIdToEnrollmentStatus
		) {
            // Customer and user ids are fixed at 1, and every flag keeps its default of false. The
            // supplied table replaces the enrollment-status cache, so statuses found there are
            // returned without a database lookup.
            _userId = 1;
            _customerId = 1;
            _projectId = mappings.ProjectValue.ProjectId;
            _excelFileName = excelFileName;
            _changeReason = changeReason;
			_excelImportMappings = mappings;
			_referenceIdToEnrollmentStatusDictionary = referenceIdToEnrollmentStatus;
		}

		#endregion Constructors

		#region Rollback

		/// <summary>This should NOT be called unless there is something catastrophically wrong with this application. In general,
		/// if you just do something wrong in your excel spreadsheet, the other errors that occur should be instructional enough to
		/// fix most issues. This method exists only to cover problems unrelated to the excel data or different, something appears
		/// to have gone wrong with the system.
		/// </summary>
		public void RollbackImport()
		{
			// Undo order is: enrollments removed, created subjects deleted, then recorded
			// encounters deleted. The first exception stops the remaining steps; it is logged,
			// e-mailed and added to the error list instead of propagating.
			try
			{
				foreach (int subjectId in _subjectsEnrolled)
				{
					ProjectSubjectManager.RemoveFromProject(_projectId, subjectId);
				}

				foreach (int subjectId in _subjectsCreated)
				{
					SubjectManager.Delete(subjectId);
				}

				foreach (SubjectIdEncounterId subjectIdEncounterId in _subjectEncountersAdded)
				{
					EncounterManager.Delete(_customerId, _userId, subjectIdEncounterId.SubjectId, _excelImportMappings.ProjectValue, subjectIdEncounterId.EncounterId);
				}
			}
			catch (Exception e)
			{
				LogFactory.GetErrorLogger().LogAndEmail(e);
				_errors.Add("Unexpected Error during import rollback: " + e.Message);
			}
		}

		#endregion Rollback

		#region Validate

		public IList Validate()
		{
			// Clearing here makes repeated calls start from empty lists. The reference-id caches
			// in other fields are kept.
			_errors.Clear();
			_warnings.Clear();

			// Randomized projects are refused before any mapping or sheet is read, and the result
			// is a single error.
			if (_excelImportMappings.ProjectValue.UseRandomization)
			{
				_errors.Add("Subject import not supported for projects with randomization");
				return _errors;
			}

			// Warnings are copied before the check so they are available either way. Mapping
			// problems return the mapping's own list, not _errors, and no row is checked, because
			// row checks depend on valid mappings.
			IList mappingValidation = _excelImportMappings.Validate();
			_warnings.AddRange(_excelImportMappings.Warnings);

			if (mappingValidation.Count > 0)
			{
				return mappingValidation;
			}

			if (_excelImportMappings.ProjectValue.UseChangeReason && StringUtils.IsEmpty(_changeReason))
			{
				_errors.Add("Project requires change reason, but none provided");
			}

			// The Subject sheet is validated before the interval sheets because
			// VerifyNewSubjectIsOnSubjectSheet relies on the reference ids it records.
			ValidateSubjectData();

			foreach (string sheet in _excelImportMappings.GetSheets())
			{
				// Skip the Subject$ sheet, because that one is handled above
				if (sheet == ExcelSubjectDataImportMappings.EXCEL_SUBJECT_SHEET)
				{
					continue;
				}

				ValidateEncounterData(sheet);
			}

			return _errors;
		}

		#endregion Validate

		#region Import

		/// <summary>
		/// Performs all validation in a separate step before inserting the data into the database.
		/// If anything unexpected goes wrong during the import, this method tries to roll back the changes it made
		/// and returns an error describing the failure.</summary>
		/// <returns>An IList of error messages if any. If the Count of this list is greater than zero, something went wrong.</returns>
		public IList Import()
		{
			// Validation runs on every call. Mapping errors are merged into the returned list, and
			// nothing is written while either list is non-empty.
			Validate();

			if (_errors.Count != 0 || _excelImportMappings.Errors.Count != 0)
			{
				CollectionUtils.AddAll(_errors, _excelImportMappings.Errors);
				return _errors;
			}

			// Resetting the rollback lists makes them describe only this run. The enrollment and
			// subject-id caches filled by Validate are kept and used below.
			_subjectsWithUserData.Clear();
			_subjectsCreated.Clear();
			_subjectsEnrolled.Clear();
			_subjectEncountersAdded.Clear();
            _referenceIdsOnSubjectSheet.Clear();

			try
			{
				// Subjects load first so that enrollments made here are already cached as
				// in-project when the interval sheets are loaded.
				LoadSubjectData();

				foreach (string sheet in _excelImportMappings.GetSheets())
				{
					if (sheet == ExcelSubjectDataImportMappings.EXCEL_SUBJECT_SHEET)
					{
						continue;
					}

					LoadEncounterData(sheet);
				}
			}
			catch (Exception e)
			{
				// Any exception aborts the rest of the import; it is logged and e-mailed, and
				// everything recorded so far is rolled back.
				LogFactory.GetErrorLogger().LogAndEmail(e);
				_errors.Add("Unexpected Error during import: " + e.Message);
				RollbackImport();
			}

			return _errors;
		}

		#endregion Import

		#region Properties

		public IList Warnings => _warnings;

	    /// <summary>The subjects that were enrolled in the loaded project</summary>
		public List<int> SubjectsEnrolled => _subjectsEnrolled;

	    public IList SubjectEncountersAdded => _subjectEncountersAdded;

	    /// <summary>The subjects that have user login data - regardless of whether it was added through this spreadsheet, or existed in the system already. Returned to allow for sending email notifications</summary>
	    public List<int> SubjectsWithUserData => _subjectsWithUserData;

	    #endregion Properties

		#region Subject Level Methods

		#region Validation

		/// <summary>
		/// Resets the per-pass duplicate tables, checks the Subject sheet's column types, then
		/// validates each row independently so that every row's problems are reported together.
		/// </summary>
		private void ValidateSubjectData()
		{
            _referenceIdsOnSubjectSheet.Clear();
			_emailAddresses.Clear();
			_userNames.Clear();
			_projectSpecificIds.Clear();

			if (!_excelImportMappings.HaveSubjectSheet)
			{
				// We already verified they have all the mappings to ReferenceId,
				// so if they're not planning to update the subject data they're using
				// only the MapToExisting option and thus must have all the subject info in the system
				// already - no sense in doing anything here, as most binding mappings are optional anyway
				return;
			}

			string sheetName = ExcelSubjectDataImportMappings.EXCEL_SUBJECT_SHEET;
			// Reads the whole sheet into a DataTable whose column types were inferred from the
			// cell contents.
			DataTable subjectTable = ExcelDAO.GetTableData(_excelFileName, sheetName);

			// We can only read data that has the correct data types, so verify that
			if (!ValidateDataTypes(subjectTable, sheetName))
			{
				return;
			}

			// Errors only accumulate here; a bad row never stops the rows after it.
			foreach (DataRow subjectRow in subjectTable.Rows)
			{
				ValidateSubjectDataRow(subjectRow);
			}
		}

		/// <summary>
		/// Checks one Subject sheet row: reference id present and unique on the sheet, existence
		/// rule, then enrollment data for subjects not yet in the project, login data when the
		/// project allows logins, text lengths, and mapped variable values.
		/// </summary>
		private void ValidateSubjectDataRow(DataRow subjectRow)
		{
			if (!DoesRowHaveReferenceId(subjectRow, ExcelSubjectDataImportMappings.EXCEL_SUBJECT_SHEET))
			{
				return;
			}

			string referenceId = GetStringValueFromColumn(_excelImportMappings.REFERENCE_ID, subjectRow);
			
			// The table ignores case, so "ab1" and "AB1" count as the same subject.
			if (_referenceIdsOnSubjectSheet.Contains(referenceId))
			{
				_errors.Add("Spreadsheet has more than one subject with Reference Id '" + referenceId + "'");
				return;
			}

			// Recorded before the remaining checks, so a row that fails later is still accepted as
			// present on the Subject sheet by interval-sheet validation.
			_referenceIdsOnSubjectSheet.Add(referenceId, null);

			bool doesSubjectExist = DoesSubjectExistInSystem(referenceId);

			// Some of the following validation methods get subject based on reference id, and subject not existing will cause errors
			if (!ValidateSubjectCanBeInSystem(referenceId, doesSubjectExist))
			{
				return;
			}
			
			// Project-specific id and site are only checked for subjects that will be enrolled,
			// since existing enrollments keep their site.
			if (!IsSubjectInProject(referenceId))
			{
				ValidateProjectSpecificIdExistsIfNeeded(referenceId, subjectRow);
	
				ValidateAndGetSiteId(referenceId, subjectRow);
			}

			if (_excelImportMappings.ProjectValue.AllowSubjectsToLogin)
			{
				ValidateLoginInformation(subjectRow, referenceId, doesSubjectExist);
			}

			// Length limits are checked even for subjects already in the project, because names
			// and login data are still written for them.
			ValidateSubjectSystemVariablesLength(subjectRow, referenceId);

			ValidateVariableValues(subjectRow, referenceId, ExcelSubjectDataImportMappings.EXCEL_SUBJECT_SHEET);
		}

		/// <summary>
		/// Returns false, which stops further checks on the row, only when existence counts as an
		/// error and the reference id already exists.
		/// </summary>
		private bool ValidateSubjectCanBeInSystem(string referenceId, bool doesSubjectExist)
		{
			if (!_errorIfSubjectExists)
			{
				return true;
			}

			if (doesSubjectExist)
			{
				string message = $"Subject '{referenceId}' is already in system.";
				_errors.Add(message);
				return false;
			}

			return true;
		}

		private bool DoesSubjectExistInSystem(string referenceId)
		{
			return SubjectManager.DoesReferenceIdExist(_customerId, referenceId);
		}

		/// <summary>
		/// Returns the cached status if there is one. Otherwise it loads the subject without login
		/// data and caches what it finds. For a reference id not in the system,
		/// GetSubjectIdFromReferenceId gives int.MinValue, and the lookup is made with that id.
		/// </summary>
		private EnrollmentStatus GetEnrollmentStatus(string referenceId)
		{
			object status = _referenceIdToEnrollmentStatusDictionary[referenceId];
			
			if (status != null)
			{
				return (EnrollmentStatus)status;
			}

			int subjectId = GetSubjectIdFromReferenceId(referenceId);
			Subject subject = SubjectManager.SelectData(_userId, _excelImportMappings.ProjectValue, subjectId, false);

			if (subject == null || subject.Enrollment == null)
			{
				// UNKNOWN is cached too, so later checks for the same id skip the database.
				// Hashtable.Add throws on an existing key, but this point is reached only after
				// the cache lookup returned null.
				_referenceIdToEnrollmentStatusDictionary.Add(referenceId, EnrollmentStatus.UNKNOWN);
				return EnrollmentStatus.UNKNOWN;
			}

			_referenceIdToEnrollmentStatusDictionary.Add(referenceId, subject.Enrollment.EnrollmentStatus);
			return subject.Enrollment.EnrollmentStatus;
		}

		/// <summary>
		/// Used only for subjects not in the project. Their interval data is acceptable only if the
		/// Subject sheet will enroll them during import.
		/// </summary>
		private bool VerifyNewSubjectIsOnSubjectSheet(string referenceId, string sheetName)
		{
			if (!_referenceIdsOnSubjectSheet.Contains(referenceId))
			{
				string message = $"Subject '{referenceId}' not in project nor being added to project via 'Subject' sheet, thus cannot add data for interval '{ImportUtils.TrimExcelSheetName(sheetName)}'.";
				_errors.Add(message);
				return false;
			}

			return true;
		}

		#endregion Validation

		#region Importing
		
		/// <summary>
		/// Writes the Subject sheet row by row. Column types are not checked again, because Import
		/// only gets here after validation passed.
		/// </summary>
		private void LoadSubjectData()
		{
			if (!_excelImportMappings.HaveSubjectSheet)
			{
				return;
			}

			string sheetName = ExcelSubjectDataImportMappings.EXCEL_SUBJECT_SHEET;
			DataTable subjectTable = ExcelDAO.GetTableData(_excelFileName, sheetName);

			foreach (DataRow subjectRow in subjectTable.Rows)
			{
				// Skip rows with no reference id
				if (!DoesRowHaveReferenceId(subjectRow, ExcelSubjectDataImportMappings.EXCEL_SUBJECT_SHEET))
				{
					continue;
				}

				// Saving here happens before enrollment, so a row that later fails enrollment
				// still leaves its created or updated subject in place.
				Subject subject = CreateSubjectOrUpdateSubjectSystemData(subjectRow);
				// A subject that cannot be placed in the project gets no project-specific id,
				// login or variable values.
				if (!AddSubjectToProjectIfNotInProject(subject, subjectRow))
				{
					continue;
				}

				int subjectId = subject.SubjectId.Value;

				UpdateProjectSpecificId(subject, subjectRow);

				AddUserInformation(subject, subjectRow);

				// Loads the subject's stored subject and project-subject values, which
				// AddSubjectVariableValues edits in place and then saves.
				SubjectHolder subjectHolder = SubjectDataEntryManager.SelectData(_customerId, _projectId, subjectId, SqlDateTime.MinValue, SqlDateTime.MinValue);
				AddSubjectVariableValues(subjectId, subjectRow, subjectHolder);
			}
		}

		/// <summary>
		/// Does nothing when the project disallows logins or the user name cell is blank, so an
		/// existing login is left untouched in those cases.
		/// </summary>
		private void AddUserInformation(Subject subject, DataRow subjectRow)
		{
			if (!_excelImportMappings.ProjectValue.AllowSubjectsToLogin || IsUserNameNull(subjectRow))
			{
				return;
			}

			// If there is no actual user data in the user columns, it's like we should ignore user columns entirely
            if (!HasAnyUserData(subjectRow))
            {
                return;
            }

            HandleNonBlankUserInformation(subject, subjectRow);
		}

		/// <summary>
		/// Creates a login for a subject without one, or updates the existing one, and saves the
		/// subject. The subject is recorded for notification before the save.
		/// </summary>
		private void HandleNonBlankUserInformation(Subject subject, DataRow subjectRow)
		{
            // Any row that has any user data is basically "updating" the user in some, be it creating one for the first time, adding login info, or updating the password, etc
            _subjectsWithUserData.Add(subject.SubjectId.Value);

            if (subject.User == null) // Adding user data for first time
            {
                subject.User = new CymeVik.Business.Users.User(_userId, _customerId, UserType.SUBJECT);
            }

            // Login name and email are always overwritten from the row. The password is only
            // replaced when a cell value is given, and SetAndHashPassword stores it hashed.
            subject.User.LoginName = GetStringValueFromColumn(_excelImportMappings.USER_NAME, subjectRow);

            if (!IsPasswordNull(subjectRow))
            {
                subject.User.SetAndHashPassword(GetStringValueFromColumn(_excelImportMappings.PASSWORD, subjectRow));
            }

            subject.User.Email = GetStringValueFromColumn(_excelImportMappings.EMAIL, subjectRow);
            // GetYesNoValue yields true for blank or absent cells, so these settings default to
            // yes. Value is read directly because validation has already reported any text that is
            // not a recognised yes or no form.
            subject.User.IsActive = GetYesNoValue(_excelImportMappings.IS_USER_ACTIVE, subjectRow).Value;
            subject.User.SetSendNotifications(_projectId, GetYesNoValue(_excelImportMappings.RECEIVE_NOTIFICATIONS, subjectRow).Value);

            SubjectManager.UpdateData(subject);
		}

		/// <summary>
		/// Loads the subject by reference id, or builds a new one, and applies any non-blank name
		/// cells. It saves when something changed, caches the subject id and returns the subject
		/// for enrollment.
		/// </summary>
		private Subject CreateSubjectOrUpdateSubjectSystemData(DataRow subjectRow)
		{
			string referenceId = GetStringValueFromColumn(_excelImportMappings.REFERENCE_ID, subjectRow);
			bool updateSubject = false;
			bool createSubject = false;
			Subject subject;

			if (SubjectManager.DoesReferenceIdExist(_customerId, referenceId))
			{
				// Update subject with user data, but don't update subject reference ID or create subject
				int subjectId = GetSubjectIdFromReferenceId(referenceId);
                // Login data is loaded only when the project allows logins, so
                // HandleNonBlankUserInformation can tell an existing login from a missing one.
                subject = SubjectManager.SelectData(_userId, _excelImportMappings.ProjectValue, subjectId, _excelImportMappings.ProjectValue.AllowSubjectsToLogin);
            }
			else
			{
				// Update subject with user data, including reference ID, and also create subject
				updateSubject = true;
				createSubject = true;

				subject = new Subject(_customerId, _userId);
				subject.ReferenceId = referenceId;
			}

			// Gather up any SubjectSystemVariables from the row to determine whether the subject existing in the system already needs to be updated
			if (!IsFirstNameNull(subjectRow))
			{
				// Blank name cells keep stored values. The comparison ignores case, so changing
				// "smith" to "Smith" does not trigger a save.
				string firstName = GetStringValueFromColumn(_excelImportMappings.FIRST_NAME, subjectRow);
				if (!StringUtils.IsEqualIgnoreCase(subject.Name1, firstName))
				{
					updateSubject = true;
					subject.Name1 = firstName;
				}
			}

			if (!IsMiddleInitialNull(subjectRow))
			{
				string middleInitial = GetStringValueFromColumn(_excelImportMappings.MIDDLE_INITIAL, subjectRow);
				if (!StringUtils.IsEqualIgnoreCase(subject.MiddleInitial, middleInitial))
				{
					updateSubject = true;
					subject.MiddleInitial = middleInitial;
				}
			}

			if (!IsLastNameNull(subjectRow))
			{
				string lastName = GetStringValueFromColumn(_excelImportMappings.LAST_NAME, subjectRow);
				if (!StringUtils.IsEqualIgnoreCase(subject.Name2, lastName))
				{
					updateSubject = true;
					subject.Name2 = lastName;
				}
			}

			// A new subject is always saved, since both flags start true for it. An existing
			// subject is saved only when a name differs.
			if (updateSubject)
			{
				SubjectManager.UpdateData(subject);
			}

			if (createSubject)
			{
				// The subject id is read after UpdateData, which is where a new subject is saved.
				_subjectsCreated.Add(subject.SubjectId.Value);
			}

			// The indexer is used instead of Add, so an id already cached during validation is
			// overwritten without an exception.
			_referenceIdToSubjectIdDictionary[referenceId] = subject.SubjectId.Value;
			return subject;
		}

		/// <summary>
		/// Returns true when the subject is already enrolled or screened, or after it has been
		/// enrolled here. Returns false and logs an error for a blocking status, a missing site or
		/// a missing project-specific id.
		/// </summary>
		private bool AddSubjectToProjectIfNotInProject(Subject subject, DataRow subjectRow)
		{
			// The status comes from the cache filled during validation. A missing entry is handled
			// like UNKNOWN and leads to enrollment.
			var enrollmentStatus = _referenceIdToEnrollmentStatusDictionary[subject.ReferenceId];

			if (enrollmentStatus != null)
			{
				var status = (EnrollmentStatus)enrollmentStatus;

				// do not need to do anything if already enrolled or screened
				if (status == EnrollmentStatus.ENROLLED || status == EnrollmentStatus.SCREENED)
				{
					return true;
				}

				// OK and UNKNOWN fall through to enrollment. Any status other than ENROLLED,
				// SCREENED, OK or UNKNOWN rejects the row.
				if (status != EnrollmentStatus.UNKNOWN && status != EnrollmentStatus.OK)
				{
					string message = $"Cannot add data for subject '{subject.ReferenceId}' because their status of '{status}' does not allow for new data";
					_errors.Add(message);
					return false;
				}
			}

			// Not in project yet, enroll in project
			int siteId = ValidateAndGetSiteId(subject.ReferenceId, subjectRow);
			// int.MinValue means the site cell is blank or the site cannot be used;
			// ValidateAndGetSiteId has already logged the reason.
			if (siteId == int.MinValue)
			{
				return false;
			}

			subject.Enrollment = new Enrollment(_userId, subject.SubjectId.Value, _excelImportMappings.ProjectValue);

			// Projects that screen subjects get a screened enrollment; all others enroll directly.
			if (_excelImportMappings.ProjectValue.AreSubjectsScreened)
			{
				subject.Enrollment.Screen();
			}
			else
			{
				subject.Enrollment.Enroll();
			}

			// The project-specific id must be set before the enrollment is saved, so a blank cell
			// here abandons the enrollment before anything is written.
			if (_excelImportMappings.ProjectValue.UseProjectSpecificId)
			{
				if (IsProjectSpecificIdNull(subjectRow))
				{
					_errors.Add("Project Specific Id is required, but not supplied for subject: " + subject.ReferenceId);
					return false;
				}

				string projectSpecificId = GetStringValueFromColumn(_excelImportMappings.PROJECT_SPECIFIC_ID, subjectRow);
				subject.Enrollment.ProjectSubject.ProjectSpecificId = projectSpecificId;
			}

			subject.Enrollment.ProjectSubject.SetSiteId(siteId, _excelImportMappings.ProjectValue);

			// Only the project-subject data set is saved here. The enrollment is recorded for
			// rollback just after this.
			ProjectSubjectManager.UpdateData(subject.Enrollment.ProjectSubject.DataSet);
			
			// Caching the new status lets EnsureSubjectCanHaveEncounterData accept this subject on
			// the interval sheets loaded later.
			_referenceIdToEnrollmentStatusDictionary[subject.ReferenceId] = subject.Enrollment.EnrollmentStatus;
			_subjectsEnrolled.Add(subject.SubjectId.Value);

			return true;
		}

		/// <summary>
		/// Runs for every loaded row once the subject is in the project. It compares
		/// case-insensitively and writes only when the value differs, so a just-enrolled subject
		/// whose id was set during enrollment is not written twice.
		/// </summary>
		private void UpdateProjectSpecificId(Subject subject, DataRow subjectRow)
		{
			if (!_excelImportMappings.ProjectValue.UseProjectSpecificId)
			{
				return;
			}

			string projectSpecificId = GetStringValueFromColumn(_excelImportMappings.PROJECT_SPECIFIC_ID, subjectRow);
			string subjectProjectSpecificId = subject.Enrollment.ProjectSubject.ProjectSpecificId;

			if (!StringUtils.IsEqualIgnoreCase(subjectProjectSpecificId, projectSpecificId))
			{
				subject.Enrollment.ProjectSubject.ProjectSpecificId = projectSpecificId;
				ProjectSubjectManager.UpdateData(subject.Enrollment.ProjectSubject.DataSet);
			}
		}

		/// <summary>
		/// Requires a project-specific id when the project uses them, and rejects one that repeats
		/// within the spreadsheet or already exists in the project.
		/// </summary>
		private void ValidateProjectSpecificIdExistsIfNeeded(string referenceId, DataRow subjectRow)
		{
			if (!_excelImportMappings.ProjectValue.UseProjectSpecificId)
			{
				return;
			}

			if (IsProjectSpecificIdNull(subjectRow))
			{
				_errors.Add("Project Specific Id is missing for subject: " + referenceId);
				return;
			}

			string projectSpecificId = GetStringValueFromColumn(_excelImportMappings.PROJECT_SPECIFIC_ID, subjectRow);

			if (_projectSpecificIds.Contains(projectSpecificId))
			{
				string message = $"Project Specific Id for subject {referenceId} is used by another subject in the spreadsheet ({projectSpecificId})";
				_errors.Add(message);
				return;
			}

			// Recorded before the database check, so a second row with the same id is reported as
			// a spreadsheet duplicate and not as already in use.
			_projectSpecificIds.Add(projectSpecificId, null);

			if (ProjectSubjectManager.DoesProjectSpecificIdExist(_projectId, projectSpecificId))
			{
				string message = $"Project Specific Id for subject {referenceId} is already in use ({projectSpecificId})";
				_errors.Add(message);
			}
		}

        /// <summary>
        /// There are several situations that warrant user validation:
        /// 
        /// 1. The User* columns are missing data completely from the spreadsheet. This is fine, we just don't enter into this method.
        ///    Note that the project allows subjects to login, because we enter this method only if that is true.
        /// 2. The User* columns are all null. This should insert a subject login row. The subject does not have a login, and this variance
        ///    to the spreadsheet indicates the PI wants to add one. 
        /// 3. The User* columns are all blank. This is only ok if there's no row for this subject. Otherwise we'll log an error for any password or 
        ///    email missing, because data is required for them to exist in the Subject table for login purposes.
        /// 4. The User* columns have data, but some subset of those are blank/null. This is fine, but same as #3 - if any existing subject is missing either
        ///    the email or password, log errors.
        /// 5. The User* columns all have data. This is fine, just verify it's valid data.
        /// 
        /// </summary>
        private void ValidateLoginInformation(DataRow subjectRow, string referenceId, bool doesSubjectExist)
		{
			// Loads the subject together with its login when the reference id exists, or gives
			// null otherwise.
			Subject anySubject = GetSubjectObject(referenceId, doesSubjectExist);
			// hasSubjectInSystem means the subject already has a login. Without one,
			// HaveAllLoginDataForInsert decides whether the row holds a complete new login; if it
			// does not, the remaining checks are skipped.
			bool hasSubjectInSystem = anySubject != null && anySubject.User != null;

			// Allows for adding new login information, with new login information
			if (!hasSubjectInSystem && !HaveAllLoginDataForInsert(subjectRow, referenceId))
			{
				return;
			}

			if (!IsSiteNameNull(subjectRow)) // Not always required, will use default site if they don't specify one, if they have access
			{
				string siteName = GetStringValueFromColumn(_excelImportMappings.SITE_NAME, subjectRow);
				// A site cell is optional here. When it is present, the importing user needs
				// subject administration rights on that site.
				if (!_excelImportMappings.HasSubjectAdminAccessToSite(siteName))
				{
					string message = $"You do not have Subject Administration access to site '{siteName}' for subject '{referenceId}'";
					_errors.Add(message);
				}
			}

            // All of these checks run and each logs its own message, so every login problem in a
            // row is reported at once.
            ValidateUserName(referenceId, anySubject, subjectRow);

			ValidatePassword(referenceId, anySubject, subjectRow);
			
			ValidateEmail(referenceId, anySubject, subjectRow);

			// Rejects text in these yes/no columns that is not a recognised yes or no form; blank
			// cells pass, because they read as yes.
			ValidateLoginBooleanColumn(_excelImportMappings.IS_USER_ACTIVE, subjectRow, referenceId);
			ValidateLoginBooleanColumn(_excelImportMappings.RECEIVE_NOTIFICATIONS, subjectRow, referenceId);
		}

		/// <summary>This enacts scenario #2 above, where it is allowed to add login data for subjects that have no existing login data already.
		/// This allows for new users to be created, login info added to existing users possessing none, while disallowing partial login data
		/// or missing data all together</summary>
		/// <returns>True if no validation errors, false if other methods should be skipped due to having data that cannot be determined valid</returns>
		private bool HaveAllLoginDataForInsert(DataRow subjectRow, string referenceId)
		{
			// Only user name and email are counted. Password, active and notification cells just
			// mark that login data is present. Example: a row with only a password gives
			// hasAnyLoginData true and a count of 0, so one error names both the user name and
			// email columns.
			int numberOfValidColumns = 0; // Used so we know whether all the required columns are supplied
			bool hasAnyLoginData = false;

			if (!IsUserNameNull(subjectRow))
			{
				numberOfValidColumns++;
				hasAnyLoginData = true;
			}

			if (!IsPasswordNull(subjectRow))
			{
				hasAnyLoginData = true;
			}

			if (!IsEmailNull(subjectRow))
			{
				numberOfValidColumns++;
				hasAnyLoginData = true;
			}

			if (!IsUserActiveNull(subjectRow))
			{
				hasAnyLoginData = true;
			}

			if (!IsReceiveNotificationsNull(subjectRow))
			{
				hasAnyLoginData = true;
			}

			// Ok, they're not supplying any data for the user, so no user validation actually required
			// This will be the case when a user doesn't have login, and their spreadsheet also doesn't have login data
			if (!hasAnyLoginData)
			{
				return false;
			}
			
			// Both user name and email are required for a new login. A blank password with both
			// present is reported afterwards by ValidatePassword, because userId is int.MinValue
			// there.
			if (numberOfValidColumns != 2)
			{
				// Builds the list of missing column names. With only email missing the message
				// reads "because 'X' is missing", where X is that column's full name.
				string missingColumns = "";
				missingColumns += IsUserNameNull(subjectRow) ? " '" + _excelImportMappings.USER_NAME.FullName + "' " : "";
				missingColumns += IsEmailNull(subjectRow) ? " '" + _excelImportMappings.EMAIL.FullName + "' " : "";

				string message = $"Cannot add login information for Subject {referenceId} because{missingColumns}is missing";
				_errors.Add(message);

				return false;
			}
			
			return true;
		}

	    /// <summary>
	    /// Returns true as soon as any of the five login cells is non-blank.
	    /// </summary>
	    private bool HasAnyUserData(DataRow subjectRow)
	    {
	        if (!IsUserNameNull(subjectRow))
	        {
	            return true;
	        }
            if (!IsPasswordNull(subjectRow))
            {
                return true;
            }
            if (!IsEmailNull(subjectRow))
            {
                return true;
            }
            if (!IsUserActiveNull(subjectRow))
            {
                return true;
            }
            if (!IsReceiveNotificationsNull(subjectRow))
            {
                return true;
            }

	        return false;
	    }

		private void ValidateLoginBooleanColumn(ExcelSubjectImportSystemColumn column, DataRow subjectRow, string referenceId)
		{
			if (GetYesNoValue(column, subjectRow).IsNull)
			{
				string message = $"Subject {referenceId} has invalid data for column {column.FullName}";
				_errors.Add(message);
			}
		}

		/// <summary>
		/// Blank email is an error when blanks mean delete or the subject has no login yet.
		/// Otherwise the address must be unique in the spreadsheet, unused by other users unless it
		/// is the subject's own, and well formed.
		/// </summary>
		private void ValidateEmail(string referenceId, Subject subject, DataRow subjectRow)
		{
			int userId = GetUserIdForSubject(subject);

			if (IsEmailNull(subjectRow))
			{
				if (_treatBlankAsDelete || userId == int.MinValue)
				{
					string message = $"Email not supplied for Subject {referenceId}. Email can be blank only if no other user info supplied OR user info in system and ignore blank values is checked";
					_errors.Add(message);
				}

				return;
			}

			string emailAddress = GetStringValueFromColumn(_excelImportMappings.EMAIL, subjectRow);

			// Duplicate and in-use checks return early, so the format is only checked for
			// addresses that passed both.
			if (_emailAddresses.Contains(emailAddress))
			{
				string message = $"Email address for subject {referenceId} is used by another subject in the spreadsheet ({emailAddress})";
				_errors.Add(message);
				return;
			}

			_emailAddresses.Add(emailAddress, null);

			// The database is only asked when the address differs, ignoring case, from the
			// subject's current email, so keeping one's own address is not a conflict.
			if (subject == null
				|| subject.User == null
				|| !StringUtils.IsEqualIgnoreCase(emailAddress, subject.User.Email))
			{
				if (UserManager.DoesEmailExist(emailAddress))
				{
					string message = $"Email address for subject {referenceId} is already in use ({emailAddress})";
					_errors.Add(message);
					return;
				}
			}

			bool isMatch = Regex.IsMatch(emailAddress, @"^[ ]*[a-zA-Z0-9._%-]+@[a-zA-Z0-9._%-]+\.[a-zA-Z]{2,4}[ ]*$");
			if (!isMatch)
			{
				string message = $"Email address for subject {referenceId} is not in a valid format ({emailAddress})";
				_errors.Add(message);
			}
		}

		/// <summary>
		/// Blank password follows the same rule as blank email. A given password is checked against
		/// the password rules unless it matches the stored one.
		/// </summary>
		private void ValidatePassword(string referenceId, Subject subject, DataRow subjectRow)
		{
			int userId = GetUserIdForSubject(subject);
			
			if (IsPasswordNull(subjectRow))
			{
				if (_treatBlankAsDelete || userId == int.MinValue)
				{
					string message = $"Password not supplied for Subject {referenceId}. Password can be blank only if no other user info supplied OR user info in system and ignore blank values is checked";
					_errors.Add(message);
				}

				return;
			}

			string password = GetStringValueFromColumn(_excelImportMappings.PASSWORD, subjectRow);
			// Hashing the candidate lets it be compared with the stored hash. For a subject
			// without a login the old hash stays empty.
			string hashedPassword = EncryptionUtils.HashPassword(password);
			string oldHashedPassword = "";

			if (subject != null && subject.User != null)
			{
				 oldHashedPassword = subject.User.Password;

				// An unchanged password skips the rule check, so a stored password is kept even if
				// the rules have changed since it was set.
				if (oldHashedPassword == hashedPassword)
				{
					return;
				}
			}

			// VerifyPasswordRules returns null on success; any message it returns is prefixed with
			// the subject's reference id.
			string errorMessage = UserManager.VerifyPasswordRules(userId, _userId, password, oldHashedPassword);
			if (errorMessage != null)
			{
				errorMessage = $"Password for subject {referenceId} invalid: {errorMessage}";
				_errors.Add(errorMessage);
			}
		}

		/// <summary>
		/// Blank user name follows the same rule as blank email. A given name must be unique in the
		/// spreadsheet and unused in the system unless it is the subject's own, ignoring case.
		/// </summary>
		private void ValidateUserName(string referenceId, Subject subject, DataRow subjectRow)
		{
			int userId = GetUserIdForSubject(subject);
			
			if (IsUserNameNull(subjectRow))
			{
				if (_treatBlankAsDelete || userId == int.MinValue)
				{
					string message = $"User Name not supplied for Subject {referenceId}. User Name can be blank only if no other user info supplied OR user info in system and ignore blank values is checked";
					_errors.Add(message);
				}

				return;
			}

			string userName = GetStringValueFromColumn(_excelImportMappings.USER_NAME, subjectRow);

			if (_userNames.Contains(userName))
			{
				string message = $"User Name for subject {referenceId} is used by another subject in the spreadsheet ({userName})";
				_errors.Add(message);
				return;
			}

			_userNames.Add(userName, null);

			if (subject == null
				|| subject.User == null
				|| !StringUtils.IsEqualIgnoreCase(userName, subject.User.LoginName))
			{
				if (UserManager.DoesLoginNameExist(userName))
				{
					string message = $"User Name for subject {referenceId} is already in use ({userName})";
					_errors.Add(message);
				}
			}
		}

		/// <summary>
		/// int.MinValue stands for "no login yet", which the blank-cell checks treat as requiring a
		/// value.
		/// </summary>
		private static int GetUserIdForSubject(Subject subject)
		{
			if (subject == null || subject.User == null) // Just doesn't exist in system
			{
				return int.MinValue;
			}

			return subject.User.UserId.Value;
		}

		private Subject GetSubjectObject(string referenceId, bool doesSubjectExist)
		{
			if (!doesSubjectExist)
			{
				return null;
			}

			int subjectId = GetSubjectIdFromReferenceId(referenceId);
			// Passes no project and asks for login data, which is all the login checks need.
			return SubjectManager.SelectData(_userId, null, subjectId, /*populateUser*/ true);
		}

		/// <summary>
		/// Returns the mapped site id, or logs an error and returns int.MinValue. It is called from
		/// validation and again from enrollment during import.
		/// </summary>
		private int ValidateAndGetSiteId(string referenceId, DataRow subjectRow)
		{
			if (IsSiteNameNull(subjectRow))
			{
				string message = $"Subject '{referenceId}' is missing a value for site name";
				_errors.Add(message);
				return int.MinValue;
			}

			string siteName = GetStringValueFromColumn(_excelImportMappings.SITE_NAME, subjectRow);
			// GetSiteId gives int.MinValue for a site that is unknown, not assigned to the project
			// or not accessible to the user.
			int siteId = _excelImportMappings.GetSiteId(siteName);

			if (siteId == int.MinValue)
			{
				string message = $"Site '{siteName}' for subject '{referenceId}' is either invalid, not assigned to this project, or you lack authority to access it";
				_errors.Add(message);
				return int.MinValue;
			}

			return siteId;
		}

		/// <summary>
		/// Looks up the cache first and then searches by reference id. The result is cached only
		/// when exactly one subject matches.
		/// </summary>
		private int GetSubjectIdFromReferenceId(string referenceId)
		{
			object subjectId = _referenceIdToSubjectIdDictionary[referenceId];
			if (subjectId != null)
			{
				return (int)subjectId;
			}

			SubjectDataSet subjectDS = SubjectManager.SelectListData(_userId, _customerId, SqlInt32.Null, false, SearchType.REF_ID, referenceId);

			// Zero or several matches both give int.MinValue and nothing is cached, so a later
			// call searches again.
			if (subjectDS.Subject.Count != 1)
			{
				return int.MinValue;
			}

			int id = subjectDS.Subject[0].SubjectId;
			_referenceIdToSubjectIdDictionary.Add(referenceId, id);
			
			return id;
		}

		/// <summary>
		/// Applies the Subject sheet's mapped values to the subject and project-subject data sets.
		/// It then adds change reasons, recalculates group statuses and saves both sets.
		/// </summary>
		private void AddSubjectVariableValues(int subjectId, DataRow subjectRow, SubjectHolder subjectHolder)
		{
			IList variablesImported = new ArrayList();
			IList projectVariablesImported = new ArrayList();
			VariableDataEntryDataSet dataSet = subjectHolder.SubjectVariableDataSet;
			VariableDataEntryDataSet projectDataSet = subjectHolder.ProjectSubjectVariableDataSet;

			IList mappings = _excelImportMappings.GetColumns(ExcelSubjectDataImportMappings.EXCEL_SUBJECT_SHEET);
			foreach (string columnName in mappings)
			{
				// DBNull.ToString() is empty, so null cells count as blank and are skipped unless
				// blanks mean delete.
				string variableValue = subjectRow[columnName].ToString();
				if (StringUtils.IsEmpty(variableValue) && !_treatBlankAsDelete)
				{
					continue;
				}

				// Trimming happens after the blank check, so a cell of spaces is not skipped even
				// when blanks are ignored, and it becomes empty here.
				variableValue = variableValue.Trim();

				Variable cymeVikVariable = _excelImportMappings.GetVariable(columnName);

				if (cymeVikVariable == null)
				{
					_errors.Add("Variable not found: " + columnName);
					continue;
				}

                // System variables such as names and login columns are written elsewhere, so they
                // are skipped.
                if (cymeVikVariable.IsSystemVariable)
                {
                    // Do nothing
                    continue;
                }

				// An encounter-category variable is reported, but processing continues with its
				// value.
				if (cymeVikVariable.CategoryId.Value == 3)
				{
					_errors.Add("Found an encounter variable in the Subject sheet: " + columnName);
				}

				// Category 1 values go to the subject data set; every other category goes to the
				// project-subject data set.
				bool isProjectVariable = cymeVikVariable.CategoryId.Value != 1;
				VariableDataEntryDataSet ds = isProjectVariable ? projectDataSet : dataSet;
				string referenceId = GetStringValueFromColumn(_excelImportMappings.REFERENCE_ID, subjectRow); 
				bool valueAdded = AddNewVariableValue(ds, subjectId, referenceId, cymeVikVariable, variableValue);

				if (valueAdded)
				{
					if (isProjectVariable)
					{
						projectVariablesImported.Add(cymeVikVariable.VariableId);
					}
					else
					{
						variablesImported.Add(cymeVikVariable.VariableId);
					}
				}
			}

			// Change reasons are set after all values, because SetChangeReason works from the
			// rows' final states. Only variables in the imported lists get a reason.
			AddChangeReason(dataSet, variablesImported);
			AddChangeReason(projectDataSet, projectVariablesImported);

			// Statuses are recalculated only for the groups the mappings report as imported, per
			// category.
			IList subjectVariableGroupsToBeCalculated = _excelImportMappings.GetVariableGroupsImported(VariableGroupCategory.SUBJECT);
			IList projectVariableGroupsToBeCalculated = _excelImportMappings.GetVariableGroupsImported(VariableGroupCategory.PROJECT_SUBJECT);

			CalculateVariableGroupDataEntryStatus(dataSet, subjectVariableGroupsToBeCalculated, subjectId, SqlInt32.Null);
			CalculateVariableGroupDataEntryStatus(projectDataSet, projectVariableGroupsToBeCalculated, subjectId, SqlInt32.Null);

			// Runs after the calculation so the UNKNOWN status replaces the calculated one.
			if (_setUpdatedEntitysStatusToUnknown)
			{
				SetUpdatedVariableGroupsToUnknown(dataSet, variablesImported);
				SetUpdatedVariableGroupsToUnknown(projectDataSet, projectVariablesImported);
			}

			// Both sets are saved even when nothing in them changed.
			SubjectDataEntryManager.UpdateSubjectVariableData(_userId, subjectId, CollectionUtils.EMPTY_READONLY_ILIST, dataSet);
			SubjectDataEntryManager.UpdateProjectSubjectVariableData(_userId, _projectId, subjectId, false, CollectionUtils.EMPTY_READONLY_ILIST, projectDataSet);
		}

		/// <summary>
		/// Sets each imported variable's group status to UNKNOWN, looking up the group through the
		/// variable's row in the same data set.
		/// </summary>
		private static void SetUpdatedVariableGroupsToUnknown(VariableDataEntryDataSet dataSet, IList variableIds)
		{
			foreach (int variableId in variableIds)
			{
				int variableGroupId = GetVariableGroupId(dataSet, variableId);
				VariableDataEntryDataSet.VariableGroupStatusRow statusRow = dataSet.VariableGroupStatus.FindByVariableGroupId(variableGroupId);
				statusRow.DataCompletionStatusId = (int)DataCompletionStatus.UNKNOWN;
			}
		}

		#endregion Importing	

		#endregion Subject Level Methods

		#region Encounter Level Methods

		#region Validation

		/// <summary>
		/// Validates one interval sheet. Rows need a reference id and a parseable encounter date.
		/// Subjects not in the project must appear on the Subject sheet, and subjects already in
		/// the project may not get a second same-date encounter in a non-fixed interval.
		/// </summary>
		private void ValidateEncounterData(string sheetName)
		{
			DataTable encounterTable = ExcelDAO.GetTableData(_excelFileName, sheetName);

			// We can only read data that has the correct data types, so verify that
			if (!ValidateDataTypes(encounterTable, sheetName))
			{
				return;
			}

			// A sheet whose interval cannot be resolved is skipped without its own message here.
			int intervalId = _excelImportMappings.GetIntervalId(sheetName);

			if (intervalId == int.MinValue)
			{
				return;
			}

			foreach (DataRow encounterRow in encounterTable.Rows)
			{
				if (!DoesRowHaveReferenceId(encounterRow, sheetName)
					|| !DoesRowHaveEncounterDate(encounterRow, sheetName))
				{
					continue;
				}

				string referenceId = GetStringValueFromColumn(_excelImportMappings.REFERENCE_ID, encounterRow);
				// A date that cannot be parsed logs an error and comes back as DateTime.MaxValue.
				DateTime encounterDate = GetEncounterDate(encounterRow);

				// Subjects only being enrolled by this import have no stored encounters, so the
				// same-date check applies only to subjects already in the project.
				if (!IsSubjectInProject(referenceId))
				{
					if (!VerifyNewSubjectIsOnSubjectSheet(referenceId, sheetName))
					{
						continue;
					}
				}
				else
				{
					// If they're trying to add encounters with the same date to a non-fixed interval, anywhere except the first one, certain things
					// end up happening that are undesirable - in particular, data gets deleted from storage, even though it shouldn't be touched at all
					// because another encounter exists at the same exact time. As such, just log an error in this scenario.
					if (!_excelImportMappings.IsFixedInterval(intervalId)
						&& encounterDate != DateTime.MaxValue
						&& !ValidateNoEncounterWithSameDateExists(referenceId, intervalId, encounterDate, sheetName))
					{
						continue;
					}
				}

				if (encounterDate != DateTime.MaxValue) // don't validate if encounter date was null because an error has already been logged by now
				{
					ValidateVariableValues(encounterRow, referenceId, sheetName);
				}
			}
		}

		/// <summary>
		/// Logs an error and returns false when the subject already has an encounter in this
		/// interval on exactly this date.
		/// </summary>
		private bool ValidateNoEncounterWithSameDateExists(string referenceId, int intervalId, DateTime encounterDate, string sheetName)
		{
			int subjectId = GetSubjectIdFromReferenceId(referenceId);
			if (DoesEncounterWithSameDateExist(subjectId, intervalId, encounterDate))
			{
				string message = $"Cannot add encounters to a non-fixed interval with the same date as an encounter that already exists (ReferenceId '{referenceId}' Sheet '{ImportUtils.TrimExcelSheetName(sheetName)}')";
				_errors.Add(message);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Any status other than UNKNOWN counts as in the project, including statuses that
		/// AddSubjectToProjectIfNotInProject would refuse.
		/// </summary>
		private bool IsSubjectInProject(string referenceId)
		{
			EnrollmentStatus enrollmentStatus = GetEnrollmentStatus(referenceId);
			return (enrollmentStatus != EnrollmentStatus.UNKNOWN);
		}

		#endregion Validation

		#region Importing

		/// <summary>
		/// Loads one interval sheet, creating or reusing an encounter for each row whose subject is
		/// in the project. Rows failing the basic checks are skipped, each with an error.
		/// </summary>
		private void LoadEncounterData(string sheetName)
		{
			DataTable encounterTable = ExcelDAO.GetTableData(_excelFileName, sheetName);
			int intervalId = _excelImportMappings.GetIntervalId(sheetName);
			
			// this should never happen, validated in other place
			if (intervalId == int.MinValue)
			{
				return;
			}

			foreach (DataRow encounterRow in encounterTable.Rows)
			{
				if (!DoesRowHaveReferenceId(encounterRow, sheetName)
					|| !DoesRowHaveEncounterDate(encounterRow, sheetName))
				{
					continue;
				}

				string referenceId = GetStringValueFromColumn(_excelImportMappings.REFERENCE_ID, encounterRow);

				// During import this reads the cache, which includes subjects enrolled from the
				// Subject sheet moments earlier.
				if (!EnsureSubjectCanHaveEncounterData(sheetName, referenceId))
				{
					continue;
				}

				int subjectId = GetSubjectIdFromReferenceId(referenceId);

				InsertEncounterAndLoadVariableValues(intervalId, subjectId, sheetName, encounterRow);
			}
		}

		private bool EnsureSubjectCanHaveEncounterData(string sheetName, string referenceId)
		{
			if (!IsSubjectInProject(referenceId))
			{
				string message = $"ReferenceId '{referenceId}' in sheet '{ImportUtils.TrimExcelSheetName(sheetName)}' must be in project";
				_errors.Add(message);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Sets the encounter date, fills the holder with interval data and the row's values,
		/// persists it, and records the pair for rollback.
		/// </summary>
		private void InsertEncounterAndLoadVariableValues(int intervalId, int subjectId, string sheetName, DataRow subjectRow)
		{
			DateTime encounterDate = GetEncounterDate(subjectRow);
			// An unparseable date already logged an error in GetEncounterDate, so the row is
			// skipped.
			if (encounterDate == DateTime.MaxValue)
			{
				return;
			}

			bool isFixed = _excelImportMappings.IsFixedInterval(intervalId);
			EncounterHolder encounterHolder;
			Encounter encounter;
			// Only fixed intervals look for an existing encounter; non-fixed intervals always get
			// a new one.
			int encounterId = isFixed ? GetExistingEncounterId(subjectId, intervalId) : int.MinValue;

			// Handles scenario in validation where we found a fixed interval already exists
			// so if user didn't map it on a previous import, it will instead be in system,
			// but the import will say it's being added again. Theoretically it
			// should be allowed to add it again, because otherwise if a user
			// had a partial fixed interval and received more data, they
			// could never add the data.
			if (isFixed && encounterId != int.MinValue)
			{
				// The existing encounter is loaded for update, so the row's values are merged into
				// it instead of starting a duplicate.
				encounterHolder = EncounterDataEntryManager.SelectDataForUpdate(_customerId, encounterId, SqlInt32.Null, false);
				encounter = new Encounter(_userId, encounterHolder.EncounterDataSet, false);
			}
			else
			{
				encounterHolder = EncounterDataEntryManager.SelectDataForAdd(_customerId, intervalId, SqlInt32.Null, false);
				encounter = new Encounter(_userId, intervalId, _projectId, subjectId, false);
				// The new encounter's data set is attached to the holder so that PersistEncounter
				// writes it.
				encounterHolder.EncounterDataSet = encounter.DataSet;
			}

			encounter.EncounterDate = encounterDate;

			// Interval data is populated before the variable values, which edit the holder's
			// DataEntryDataSet.
			IntervalManager.PopulateEncounterHolderWithIntervalData(_customerId, _projectId, subjectId, intervalId, encounterHolder);
			AddEncounterVariableValues(subjectId, subjectRow, sheetName, encounterHolder);

			EnrollmentStatus status = encounter.EnrollmentStatus;

			EncounterManager.PersistEncounter(encounterHolder, null, CollectionUtils.EMPTY_READONLY_ILIST, status, CollectionUtils.EMPTY_READONLY_ILIST);

			// The id is read after PersistEncounter, so reused and new encounters are both
			// recorded for rollback.
			encounterId = encounter.EncounterId.Value;
			_subjectEncountersAdded.Add(new SubjectIdEncounterId(subjectId, encounterId));
		}

		/// <summary>
		/// Returns the first stored encounter of the subject in this interval, or int.MinValue if
		/// there is none.
		/// </summary>
		private int GetExistingEncounterId(int subjectId, int intervalId)
		{
			SubjectDataEntryListDataSet ds = EncounterManager.SelectListData(_projectId, subjectId);

			DataRow[] encounters = ds.Encounter.Select("IntervalId = " + intervalId);

			if (encounters.Length > 0)
			{
				return ((SubjectDataEntryListDataSet.EncounterRow)encounters[0]).EncounterId;
			}

			return int.MinValue;
		}

		/// <summary>
		/// The date is written into the filter text with DateUtils.ToString, so a match needs the
		/// stored date to compare equal to that literal.
		/// </summary>
		private bool DoesEncounterWithSameDateExist(int subjectId, int intervalId, DateTime encounterDate)
		{
			SubjectDataEntryListDataSet ds = EncounterManager.SelectListData(_projectId, subjectId);

			string filter = "IntervalId = " + intervalId + " AND EncounterDate='" + DateUtils.ToString(encounterDate) + "'";
			DataRow[] encounters = ds.Encounter.Select(filter);

			if (encounters.Length > 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Applies the interval sheet's mapped values to the encounter's data set, then sets change
		/// reasons and group statuses. The caller persists the result.
		/// </summary>
		private void AddEncounterVariableValues(int subjectId, DataRow subjectRow, string sheetName, EncounterHolder encounterHolder)
		{
			IList variablesImported = new ArrayList();
			VariableDataEntryDataSet dataSet = encounterHolder.DataEntryDataSet;
			
			foreach (string columnName in _excelImportMappings.GetColumns(sheetName))
			{
				string variableValue = subjectRow[columnName].ToString();
				if (StringUtils.IsEmpty(variableValue) && !_treatBlankAsDelete)
				{
					continue;
				}

				variableValue = variableValue.Trim();

				Variable cymeVikVariable = _excelImportMappings.GetVariable(columnName);

				if (cymeVikVariable == null)
				{
					_errors.Add("Variable not found: " + columnName);
					continue;
				}

				if (cymeVikVariable.IsSystemVariable)
				{
					// Do nothing
					continue;
				}

				// Make sure variable isn't subject level
				if (cymeVikVariable.CategoryId.Value != 3)
				{
					// A non-encounter variable is reported, but its value is still applied to the
					// encounter data set.
					_errors.Add("Found an non-encounter variable in an interval sheet: " + columnName);
				}

				string referenceId = GetStringValueFromColumn(_excelImportMappings.REFERENCE_ID, subjectRow);  
				bool valueAdded = AddNewVariableValue(dataSet, subjectId, referenceId, cymeVikVariable, variableValue);

				if (valueAdded)
				{
					variablesImported.Add(cymeVikVariable.VariableId);
				}
			}

			AddChangeReason(dataSet, variablesImported);

			IList encVariableGroupsToBeCalculated = _excelImportMappings.GetVariableGroupsImported(VariableGroupCategory.ENCOUNTER);
			CalculateVariableGroupDataEntryStatus(dataSet, encVariableGroupsToBeCalculated, subjectId, encounterHolder.EncounterId);

			if (_setUpdatedEntitysStatusToUnknown)
			{
				SetUpdatedVariableGroupsToUnknown(dataSet, variablesImported);
			}
		}

		/// <summary>
		/// Parses the encounter date cell with DateTime.Parse. On failure, including a null cell,
		/// it logs an error and returns DateTime.MaxValue, which callers use as a sentinel.
		/// </summary>
		private DateTime GetEncounterDate(DataRow subjectRow)
		{
			DateTime encounterDate = DateTime.MaxValue;

			string columnEncounterDate = GetStringValueFromColumn(_excelImportMappings.ENCOUNTER_DATE, subjectRow);
			string originalColumnEncounterDate = columnEncounterDate;

			try
			{
				encounterDate = DateTime.Parse(columnEncounterDate);
				return encounterDate;
			}
			catch
			{
				string error = $"Could not parse encounter date '{originalColumnEncounterDate}' for subject '{GetStringValueFromColumn(_excelImportMappings.REFERENCE_ID, subjectRow)}'";
				_errors.Add(error);
			}

			return encounterDate;
		}

		#endregion Importing

		#endregion Encounter Level Methods

		#region Validation Methods

		/// <summary>
		/// Logs an error naming the subject and sheet, and returns false when the date cell is
		/// blank or the column is absent.
		/// </summary>
		private bool DoesRowHaveEncounterDate(DataRow subjectRow, string sheetName)
		{
			if (IsEncounterDateNull(subjectRow))
			{
				string message = $"Missing Encounter Date for subject '{GetStringValueFromColumn(_excelImportMappings.REFERENCE_ID,subjectRow)}' in sheet '{ImportUtils.TrimExcelSheetName(sheetName)}'";
				_errors.Add(message);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Each row without a reference id produces one message per pass, and callers skip the row.
		/// </summary>
		private bool DoesRowHaveReferenceId(DataRow subjectRow, string sheetName)
		{
			if (IsReferenceIdNull(subjectRow))
			{
				_errors.Add("Encountered row with no reference id in sheet: " + ImportUtils.TrimExcelSheetName(sheetName));
				return false;
			}

			return true;
		}

		#endregion

		#region Add/Set Value Methods

		/// <summary>
		/// Non-empty values are validated and normalised first, and an invalid one returns false
		/// without touching the data set. An empty value skips validation and goes straight on,
		/// which removes a stored value.
		/// </summary>
		private bool AddNewVariableValue(VariableDataEntryDataSet variableValuesDS, int subjectId, string referenceId, Variable variable, string value)
		{
			if (!StringUtils.IsEmpty(value))
			{
				if (!IsValueValidForVariable(variable, value, referenceId))
				{
					return false;
				}

				value = FormatValue(variable, value);
			}

			return ProcessSettingVariableValue(variableValuesDS, subjectId, variable.VariableId, value);
		}

		/// <summary>
		/// Dates become short date strings in the current culture. Categorical values are rewritten
		/// with three decimals, so "2" becomes "2.000" and "1e1" becomes "10.000".
		/// </summary>
		private static string FormatValue(Variable cymeVikVariable, string value)
		{
			if (cymeVikVariable.VariableType == VariableType.DATE)
			{
				DateTime test = DateTime.Parse(value);
				string formattedDate = test.ToShortDateString();
				return formattedDate;
			}
			if (cymeVikVariable.VariableType.IsCategorical())
			{
				return Decimal.Parse(value, NumberStyles.Float).ToString("0.000");
			}

			return value;
		}

		private void AddChangeReason(VariableDataEntryDataSet dataSet, IList variableIds)
		{
			if (!_excelImportMappings.ProjectValue.UseChangeReason)
			{
				return;
			}

			foreach (int variableId in variableIds)
			{
				SetChangeReason(dataSet, variableId, _changeReason);
			}
		}

		#endregion Add/Set Value Methods

		#region Check Methods

		/// <summary>NOTE: The dataRow sent in is allowed to not have the column</summary>
		private static string GetStringValueFromColumn(ExcelSubjectImportSystemColumn column, DataRow dataRow)
		{
			// Tries the column's full name first, then its data export name. An absent column or
			// DBNull gives null, and the text is not trimmed.
			if (dataRow.Table.Columns.Contains(column.FullName))
			{
				return dataRow.IsNull(column.FullName) ? null : dataRow[column.FullName].ToString();
			}

			return dataRow.Table.Columns.Contains(column.DataExportName) ? 
				(dataRow.IsNull(column.DataExportName) ? null : dataRow[column.DataExportName].ToString()) :
				null;
		}

		/// <summary>
		/// Checks a trimmed, non-empty value against the variable's type and limits, logging one
		/// error on failure. TEXT and MEMO are strings, DATE and NUMERIC/CHECKBOX are
		/// range-checked, categorical values must match a picklist value, and any other type is
		/// rejected.
		/// </summary>
		private bool IsValueValidForVariable(Variable variable, string value, string referenceId)
		{
			if (variable.VariableType == VariableType.TEXT
				|| variable.VariableType == VariableType.MEMO)
			{
				return ValidateRulesForStrings(variable, value, referenceId);
			}
			if (variable.VariableType == VariableType.DATE)
			{
				try
				{
					DateTime dateValue = DateTime.Parse(value);
					if (!ValidateRulesForDate(variable, dateValue, referenceId))
					{
						return false;
					}

					return true;
				}
				catch
				{
					string error = $"Data for Subject '{referenceId}', variable '{variable.DataExportName}', is invalid because the value '{value}' is not a valid date";
					_errors.Add(error);
					return false;
				}
			}
			if (variable.VariableType == VariableType.NUMERIC
				|| variable.VariableType == VariableType.CHECKBOX)
			{
				try
				{
					// NumberStyles.Float accepts a sign, a decimal point and an exponent, so "1e3"
					// reads as 1000, but group separators are rejected.
					decimal decimalValue = Decimal.Parse(value, NumberStyles.Float);
					if (!ValidateRulesForNumber(variable, decimalValue, referenceId))
					{
						return false;
					}

					return true;
				}
				catch
				{
					string error = $"Data for Subject '{referenceId}', variable '{variable.DataExportName}', is invalid because the value '{value}' is not a valid number";
					_errors.Add(error);
					return false;
				}
			}
			if (variable.VariableType.IsCategorical())
			{
				try
				{
					// Matching uses decimal equality, so "2.0" and "2" both match a picklist value
					// of 2.
					decimal decimalValue = Decimal.Parse(value, NumberStyles.Float);

					foreach (VariablePickListElement element in variable.PickListElements)
					{
						if (element.PickListElementValue.Value == decimalValue)
						{
							return true;
						}
					}

					string error = $"Data for Subject '{referenceId}', variable '{variable.DataExportName}', is invalid because the value '{value}' is not one of the picklist options";
					_errors.Add(error);
					return false;
				}
				catch
				{
					string error = $"Data for Subject '{referenceId}', variable '{variable.DataExportName}', is invalid because the value '{value}' could not be parsed into a number";
					_errors.Add(error);
					return false;
				}
			}

			string error2 = $"Data for Subject '{referenceId}', variable '{variable.DataExportName}', is invalid because the variable's type '{variable.VariableType}' is not supported for import";
			_errors.Add(error2);
			return false;
		}

		#endregion Check Methods

		#region Validation Methods

		/// <summary>
		/// Only TEXT has a length limit, FieldSize; MEMO values of any length pass.
		/// </summary>
		private bool ValidateRulesForStrings(Variable variable, string value, string referenceId)
		{
			if (variable.VariableType == VariableType.TEXT)
			{
				int fieldSize = variable.FieldSize.Value;
				
				if (value.Length > fieldSize)
				{
					string error = $"Data for Subject '{referenceId}', variable '{variable.DataExportName}', is invalid because the value's length '{value.Length}' is greater than the max value allowed '{fieldSize}'";
					_errors.Add(error);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Bounds come from the variable's MinValue and MaxValue strings, and an empty bound means
		/// no limit. The bounds are inclusive, so a value equal to MaxValue passes.
		/// </summary>
		private bool ValidateRulesForDate(Variable variable, DateTime value, string referenceId)
		{
			DateTime maxDate = StringUtils.IsEmpty(variable.MaxValue) ? DateTime.MaxValue : DateTime.Parse(variable.MaxValue);
			DateTime minDate = StringUtils.IsEmpty(variable.MinValue) ? DateTime.MinValue : DateTime.Parse(variable.MinValue);

			if (value > maxDate)
			{
				string error = $"Data for Subject '{referenceId}', variable '{variable.DataExportName}', is invalid because the value '{value}' is greater than the max value allowed";
				_errors.Add(error);
				return false;
			}

			if (value < minDate)
			{
				string error = $"Data for Subject '{referenceId}', variable '{variable.DataExportName}', is invalid because the value '{value}' is less than the min value allowed";
				_errors.Add(error);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Same rules as for dates, with decimal bounds parsed in the current culture.
		/// </summary>
		private bool ValidateRulesForNumber(Variable variable, decimal value, string referenceId)
		{
			decimal maxNumericValue = StringUtils.IsEmpty(variable.MaxValue) ? decimal.MaxValue : decimal.Parse(variable.MaxValue);
			decimal minNumericValue = StringUtils.IsEmpty(variable.MinValue) ? decimal.MinValue : decimal.Parse(variable.MinValue);

			if (value > maxNumericValue)
			{
				string error = $"Data for Subject '{referenceId}', variable '{variable.DataExportName}', is invalid because the value '{value}' is greater than the max value allowed";
				_errors.Add(error);
				return false;
			}

			if (value < minNumericValue)
			{
				string error = $"Data for Subject '{referenceId}', variable '{variable.DataExportName}', is invalid because the value '{value}' is less than the min value allowed";
				_errors.Add(error);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Blank cells are skipped here whatever _treatBlankAsDelete says, because a blank has
		/// nothing to validate. The result of IsValueValidForVariable is not needed, since it logs
		/// its own errors.
		/// </summary>
		private void ValidateVariableValues(DataRow subjectRow, string referenceId, string sheetName)
		{
			IList mappings = _excelImportMappings.GetColumns(sheetName);
			bool validateStrictly = sheetName == ExcelSubjectDataImportMappings.EXCEL_SUBJECT_SHEET;

			foreach (string columnName in mappings)
			{
				string variableValue = subjectRow[columnName].ToString();
				if (StringUtils.IsEmpty(variableValue))
				{
					continue;
				}

				variableValue = variableValue.Trim();

				Variable cymeVikVariable = _excelImportMappings.GetVariable(columnName);

				if (cymeVikVariable == null)
				{
					_errors.Add("Variable not found: " + columnName);
					continue;
				}

				if (cymeVikVariable.IsSystemVariable)
				{
					continue;
				}
				
				// On the Subject sheet, categories 1 and 2 are accepted; on interval sheets, only
				// category 3 is. A mismatch is reported, but the value is still checked.
				if (validateStrictly)
				{
					// Make sure variable is subject level
					if (cymeVikVariable.CategoryId.Value != 1 && cymeVikVariable.CategoryId.Value != 2)
					{
						string message = $"Found a non-subject variable '{columnName}' in the Subject sheet.";
						_errors.Add(message);
					}
				}
				else if (cymeVikVariable.CategoryId.Value != 3)
				{
					string message = $"Found a non-encounter variable '{columnName}' in the encounter sheet '{ImportUtils.TrimExcelSheetName(sheetName)}'";
					_errors.Add(message);
				}

				IsValueValidForVariable(cymeVikVariable, variableValue, referenceId);
			}
		}
		
		/// <summary>
		/// Lengths are measured on the raw cell text, and absent or blank columns are skipped.
		/// Example: a middle initial of "AB" has length 2, exceeds the limit of 1, and produces one
		/// error.
		/// </summary>
		private void ValidateSubjectSystemVariablesLength(DataRow subjectRow, string referenceId)
		{
			const int referenceIdMaxLength = 80;
			const int firstNameMaxLength = 80;
			const int middleInitialMaxLength = 1;
			const int lastNameMaxLength = 80;
			const int projectSpecificIdMaxLength = 80;
			const int userNameMaxLength = 55;
			const int passwordMaxLength = 80;
			const int emailMaxLength = 255;
			const int yesNoMaxLength = 3;

			ValidateStringLength(subjectRow, _excelImportMappings.REFERENCE_ID, referenceIdMaxLength, referenceId);
			ValidateStringLength(subjectRow, _excelImportMappings.FIRST_NAME, firstNameMaxLength, referenceId);
			ValidateStringLength(subjectRow, _excelImportMappings.MIDDLE_INITIAL, middleInitialMaxLength, referenceId);
			ValidateStringLength(subjectRow, _excelImportMappings.LAST_NAME, lastNameMaxLength, referenceId);
			ValidateStringLength(subjectRow, _excelImportMappings.PROJECT_SPECIFIC_ID, projectSpecificIdMaxLength, referenceId);
			ValidateStringLength(subjectRow, _excelImportMappings.USER_NAME, userNameMaxLength, referenceId);
			ValidateStringLength(subjectRow, _excelImportMappings.PASSWORD, passwordMaxLength, referenceId);
			ValidateStringLength(subjectRow, _excelImportMappings.EMAIL, emailMaxLength, referenceId);
			ValidateStringLength(subjectRow, _excelImportMappings.IS_USER_ACTIVE, yesNoMaxLength, referenceId);
			ValidateStringLength(subjectRow, _excelImportMappings.RECEIVE_NOTIFICATIONS, yesNoMaxLength, referenceId);
		}

		/// <summary>
		/// Interprets a yes/no cell without regard to case. It gives true for a blank or absent
		/// cell, true for "1", "Y" and "YES", false for "0", "N" and "NO", and SqlBoolean.Null for
		/// anything else.
		/// </summary>
		private static SqlBoolean GetYesNoValue(ExcelSubjectImportSystemColumn column, DataRow subjectRow)
		{
			if (IsColumnNull(column, subjectRow))
			{
				return true;
			}

			string columnString = GetStringValueFromColumn(column, subjectRow).ToUpper();

			if (columnString == "1" || columnString == "Y" || columnString == "YES")
			{
				return true;
			}

			if (columnString == "0" || columnString == "N" || columnString == "NO")
			{
				return false;
			}

			return SqlBoolean.Null;
		}

		/// <summary>
		/// Adds an error when a non-blank cell is longer than maxLength. The local named firstName
		/// holds the value of whichever column is passed in.
		/// </summary>
		private void ValidateStringLength(DataRow subjectRow, ExcelSubjectImportSystemColumn column, int maxLength, string referenceId)
		{
			bool isNull = IsColumnNull(column, subjectRow);
			if (isNull)
			{
				return;
			}
			
			string firstName = GetStringValueFromColumn(column, subjectRow);

			if (firstName.Length > maxLength)
			{
				string message = $"'{column.FullName}' is too long (max length is '{maxLength}') for subject '{referenceId}'";
				_errors.Add(message);
			}
		}

		/// <summary>
		/// Checks that the reader's inferred type of each mapped column fits its variable, and
		/// returns false if any column fails, so the caller skips that sheet's rows.
		/// </summary>
		private bool ValidateDataTypes(DataTable dataTable, string sheetName)
		{
			bool valid = true;
			// Drops the trailing character of the sheet name for messages, so "Visit1$" is shown
			// as "Visit1".
			string sheetNameNoDollar = sheetName.Substring(0,sheetName.Length -1);

			IList columns = _excelImportMappings.GetColumns(sheetName);

			foreach (string columnName in columns)
			{
				DataColumn column = dataTable.Columns[columnName];
				string actualColumnName = column.ColumnName;

				Variable variable = _excelImportMappings.GetVariable(actualColumnName);

				if (variable == null)
				{
					string error = $"Could not find variable '{actualColumnName}' in sheet '{sheetNameNoDollar}'";
					_errors.Add(error);
					valid = false;
					continue;
				}

				VariableType type = variable.VariableType;

				// A double column is allowed only for variable types with numeric values, and a
				// DateTime column only for DATE. String-typed columns pass here and are checked
				// value by value later.
				if ((column.DataType == typeof(double) && !type.HasNumericValue())
					|| (column.DataType == typeof(DateTime) && type != VariableType.DATE))
				{
					string error = $"The values for Variable '{actualColumnName}' in sheet '{sheetNameNoDollar}' were interpreted as '{column.DataType.Name}' but should be '{type.Description}'";
					_errors.Add(error);
					valid = false;
				}
			}

			return valid;
		}

		#endregion validation methods

		#region Access Methods

		#region Isn't null helpers

		/// <summary>
		/// Each of these helpers tests one mapped system column with IsColumnNull.
		/// </summary>
		private bool IsReferenceIdNull(DataRow subjectRow)
		{
			return IsColumnNull(_excelImportMappings.REFERENCE_ID, subjectRow);
		}

		private bool IsFirstNameNull(DataRow subjectRow)
		{
			return IsColumnNull(_excelImportMappings.FIRST_NAME, subjectRow);
		}

		private bool IsMiddleInitialNull(DataRow subjectRow)
		{
			return IsColumnNull(_excelImportMappings.MIDDLE_INITIAL, subjectRow);
		}

		private bool IsLastNameNull(DataRow subjectRow)
		{
			return IsColumnNull(_excelImportMappings.LAST_NAME, subjectRow);
		}

		private bool IsProjectSpecificIdNull(DataRow subjectRow)
		{
			return IsColumnNull(_excelImportMappings.PROJECT_SPECIFIC_ID, subjectRow);
		}

		private bool IsSiteNameNull(DataRow subjectRow)
		{
			return IsColumnNull(_excelImportMappings.SITE_NAME, subjectRow);
		}

		private bool IsEncounterDateNull(DataRow subjectRow)
		{
			return IsColumnNull(_excelImportMappings.ENCOUNTER_DATE, subjectRow);
		}

		private bool IsUserNameNull(DataRow subjectRow)
		{
			return IsColumnNull(_excelImportMappings.USER_NAME, subjectRow);
		}

		private bool IsPasswordNull(DataRow subjectRow)
		{
			return IsColumnNull(_excelImportMappings.PASSWORD, subjectRow);
		}

		private bool IsEmailNull(DataRow subjectRow)
		{
			return IsColumnNull(_excelImportMappings.EMAIL, subjectRow);
		}

		private bool IsUserActiveNull(DataRow subjectRow)
		{
			return IsColumnNull(_excelImportMappings.IS_USER_ACTIVE, subjectRow);
		}

		private bool IsReceiveNotificationsNull(DataRow subjectRow)
		{
			return IsColumnNull(_excelImportMappings.RECEIVE_NOTIFICATIONS, subjectRow);
		}

		/// <summary>
		/// Uses the same lookup order as GetStringValueFromColumn. An absent column counts as null,
		/// so a sheet without a login column behaves like one with blank cells.
		/// </summary>
		private static bool IsColumnNull(ExcelSubjectImportSystemColumn column, DataRow dataRow)
		{
			if (dataRow.Table.Columns.Contains(column.FullName))
			{
				return dataRow.IsNull(column.FullName) ? true : false;
			}
			
			return dataRow.Table.Columns.Contains(column.DataExportName) ? 
				(dataRow.IsNull(column.DataExportName) ? true : false) :
				true;
		}

		#endregion Isn't null helpers

		/// <summary>
		/// Finds the group of a variable through its Variable row in the same data set.
		/// </summary>
		private static int GetVariableGroupId(VariableDataEntryDataSet variableDataSet, int variableId)
		{
			VariableDataEntryDataSet.VariableRow variableRow = variableDataSet.Variable.FindByVariableId(variableId);
			return variableRow.VariableGroupId;
		}

		#region Importing - add and persist values

		/// <returns>Returns true when variable was added. False if no operations performed</returns>
		private bool ProcessSettingVariableValue(VariableDataEntryDataSet variableDataSet, int subjectId, int variableId, string variableValue)
		{
			// Three cases. An existing row with an empty value is deleted, an existing row with a
			// value is updated when the value differs, and a missing row with a value gets a new
			// row. The result is true for both existing-row cases even if nothing changed, and
			// false when a new row is added or nothing is done.
			bool updated = false;
			VariableDataEntryDataSet.VariableValueRow variableValueRow = variableDataSet.VariableValue.FindByVariableId(variableId);

			if (variableValueRow != null)
			{
				if (StringUtils.IsEmpty(variableValue))
				{
					updated = true;
					// For a row loaded from storage, AcceptChanges makes pending edits its
					// original version before Delete marks it deleted, so saving removes it. The
					// old picklist text is captured first. Deleting a row that was only added
					// removes it from the table.
					if (variableValueRow.RowState == DataRowState.Unchanged || variableValueRow.RowState == DataRowState.Modified)
					{
						variableValueRow.LastUpdateUserId = _userId;

						if (IsCategorical(variableDataSet, variableId))
						{
							SetOldPickListTextOnVariableValueRow(variableValueRow, variableDataSet, variableId);
						}

						variableValueRow.AcceptChanges();
						variableValueRow.Delete();
					}
					else
					{
						variableValueRow.Delete();
					}
				}
				else
				{
					updated = true;
					// MEMO variables store their text in the memo column; every other type uses
					// the value column.
					DataColumn variableValueColumn = VariableManager.GetVariableValueColumn(variableDataSet);
					
					if (IsMemoType(variableDataSet, variableId))
					{
						variableValueColumn = VariableManager.GetVariableValueMemoColumn(variableDataSet);
					}

					if (IsNumeric(variableDataSet, variableId))
					{
						decimal variableValueDecimal = decimal.Parse(variableValue, NumberStyles.Float);
						// SetDecimalOnStringValue reports whether the stored value changed. The
						// last-update user and picklist texts are only set when it did.
						bool valueChanged = DataSetUtils.SetDecimalOnStringValue(variableValueRow, variableValueColumn, variableValueDecimal);

						if (valueChanged)
						{
							DataSetUtils.SetIntValue(variableValueRow,
								VariableManager.GetLastUpdateUserIdColumn(variableDataSet), _userId);

							if (IsCategorical(variableDataSet, variableId))
							{
								SetOldPickListTextOnVariableValueRow(variableValueRow, variableDataSet, variableId);
								SetNewPickListTextOnVariableValueRow(variableValueRow, variableDataSet, variableId);
							}
						}
					}
					else
					{
						bool valueChanged = DataSetUtils.SetStringValue(variableValueRow, variableValueColumn, variableValue);

						if (valueChanged)
						{
							DataSetUtils.SetIntValue(variableValueRow,
								VariableManager.GetLastUpdateUserIdColumn(variableDataSet), _userId);
						}
					}
				}
			}
			else if (!StringUtils.IsEmpty(variableValue))
			{
				// A new row is filled with project, subject and user ids before the value, and
				// added to the table only at the end.
				variableValueRow = variableDataSet.VariableValue.NewVariableValueRow();
				variableValueRow.VariableId = variableId;
				variableValueRow.ProjectId = _projectId;
				variableValueRow.SubjectId = subjectId;
				variableValueRow.LastUpdateUserId = _userId;

				if (IsMemoType(variableDataSet, variableId))
				{
					variableValueRow.Memo = variableValue;
				}
				else if (IsNumeric(variableDataSet, variableId))
				{
					// decimal keeps the scale when printed, so "2.000" from FormatValue stays
					// "2.000".
					variableValueRow.VariableValue = decimal.Parse(variableValue, NumberStyles.Float).ToString();

					if (IsCategorical(variableDataSet, variableId))
					{
						SetNewPickListTextOnVariableValueRow(variableValueRow, variableDataSet, variableId);
					}
				}
				else
				{
					variableValueRow.VariableValue = variableValue;
				}

				variableDataSet.VariableValue.AddVariableValueRow(variableValueRow);
			}

			return updated;
		}

		/// <summary>
		/// These type helpers return false when the variable has no row in the data set.
		/// </summary>
		private static bool IsMemoType(VariableDataEntryDataSet variableDataSet, int variableId)
		{
			VariableDataEntryDataSet.VariableRow variableRow = variableDataSet.Variable.FindByVariableId(variableId);

			if (variableRow == null)
			{
				return false;
			}

			return variableRow.VariableTypeId == VariableType.MEMO.IntValue;
		}

		private static bool IsNumeric(VariableDataEntryDataSet variableDataSet, int variableId)
		{
			VariableDataEntryDataSet.VariableRow variableRow = variableDataSet.Variable.FindByVariableId(variableId);

			if (variableRow == null)
			{
				return false;
			}

			int type = variableRow.VariableTypeId;
			VariableType variableType = VariableType.GetByInt(type);

			return variableType.HasNumericValue();
		}

		private static bool IsCategorical(VariableDataEntryDataSet variableDataSet, int variableId)
		{
			VariableDataEntryDataSet.VariableRow variableRow = variableDataSet.Variable.FindByVariableId(variableId);

			if (variableRow == null)
			{
				return false;
			}

			int type = variableRow.VariableTypeId;
			VariableType variableType = VariableType.GetByInt(type);

			return variableType.IsCategorical();
		}

		/// <summary>
		/// Does nothing for an empty reason or an unchanged row. A deleted row has its reason
		/// written through a restore, edit and delete cycle; any other changed row gets the reason
		/// directly.
		/// </summary>
		private static void SetChangeReason(VariableDataEntryDataSet dataSet, int variableId, string reason)
		{
			if (StringUtils.IsEmpty(reason))
			{
				return;
			}

			VariableDataEntryDataSet.VariableValueRow valueRow = FindVariableValueRow(dataSet, variableId);

			if (valueRow != null)
			{
				if (valueRow.RowState == DataRowState.Unchanged)
				{
					return;
				}

				if (valueRow.RowState == DataRowState.Deleted)
				{
					// ADO.NET does not allow writes to a deleted row. RejectChanges restores it,
					// the reason is set and accepted, and Delete marks it deleted again, so the
					// deletion carries the reason.
					valueRow.RejectChanges();
					valueRow.ChangeReason = reason;
					valueRow.AcceptChanges();
					valueRow.Delete();
				}
				else
				{
					valueRow.ChangeReason = reason;
				}
			}
		}

		/// <summary>
		/// A row already marked deleted is not returned by FindByVariableId, so deleted rows are
		/// searched with Select. The result is null unless exactly one deleted row matches.
		/// </summary>
		private static VariableDataEntryDataSet.VariableValueRow FindVariableValueRow(VariableDataEntryDataSet dataSet, int variableId)
		{
			VariableDataEntryDataSet.VariableValueRow row = dataSet.VariableValue.FindByVariableId(variableId);

			if (row == null)
			{
				string filter = "VariableId=" + variableId;
				VariableDataEntryDataSet.VariableValueRow[] rows = (VariableDataEntryDataSet.VariableValueRow[])
					dataSet.VariableValue.Select(filter, "", DataViewRowState.Deleted);

				if (rows.Length == 1) //this should always be the case
				{
					row = rows[0];
				}
			}

			return row;
		}

		/// <summary>
		/// Takes the original version of the value column, before this import's edit, and stores
		/// the matching picklist display name. A blank original or no match leaves OldPickListValue
		/// unset.
		/// </summary>
		private static void SetOldPickListTextOnVariableValueRow(VariableDataEntryDataSet.VariableValueRow row, VariableDataEntryDataSet variableDataSet, int variableId)
		{
			DataColumn column = VariableManager.GetVariableValueColumn(variableDataSet);
			string originalColumnString = DataSetUtils.GetOriginalStringValue(row, column);

			if (StringUtils.IsEmpty(originalColumnString))
			{
				return;
			}

			decimal test = Decimal.Parse(originalColumnString, NumberStyles.Float);

			VariableDataEntryDataSet.VariablePickListElementRow pickListRow =
				variableDataSet.VariablePickListElement.FindByVariableIdVariablePickListElementValue(variableId, test);

			if (pickListRow != null)
			{
				row.OldPickListValue = pickListRow.DisplayName;
			}
		}

		/// <summary>
		/// Looks up the display name of the row's current value and stores it. A blank value or no
		/// match leaves NewPickListValue unset.
		/// </summary>
		private static void SetNewPickListTextOnVariableValueRow(VariableDataEntryDataSet.VariableValueRow row, VariableDataEntryDataSet variableDataSet, int variableId)
		{
			string value = row.VariableValue;

			if (StringUtils.IsEmpty(value))
			{
				return;
			}

			decimal test = Decimal.Parse(value, NumberStyles.Float);

			VariableDataEntryDataSet.VariablePickListElementRow pickListRow =
				variableDataSet.VariablePickListElement.FindByVariableIdVariablePickListElementValue(variableId, test);

			if (pickListRow != null)
			{
				row.NewPickListValue = pickListRow.DisplayName;
			}
		}

		/// <summary>
		/// Recalculates the completion status of each listed group present in the data set,
		/// creating a status row when it is missing. A null or empty list does nothing.
		/// </summary>
		private void CalculateVariableGroupDataEntryStatus(VariableDataEntryDataSet dataSet, IList variableGroupIdsToCalculate, SqlInt32 subjectId, SqlInt32 encounterId)
		{
			if (variableGroupIdsToCalculate == null || variableGroupIdsToCalculate.Count == 0)
			{
				return;
			}

			foreach (VariableDataEntryDataSet.VariableGroupRow variableGroupRow in dataSet.VariableGroup.Rows)
			{
				VariableDataEntryDataSet.VariableGroupStatusRow statusRow =
					dataSet.VariableGroupStatus.FindByVariableGroupId(variableGroupRow.VariableGroupId);

				if (variableGroupIdsToCalculate.Contains(variableGroupRow.VariableGroupId))
				{
					if (statusRow == null)
					{
						statusRow = CreateNewStatusRow(dataSet, variableGroupRow.VariableGroupId, subjectId, encounterId);
					}

					// The variables of the group are selected from the same data set, so the
					// status reflects the values held after this import's edits.
					DataRow[] variableRows = dataSet.Variable.Select("VariableGroupId=" + variableGroupRow.VariableGroupId);

					bool hasRequiredValue = false;
					bool hasOptionalOrRecommendedValue = false;

					foreach (VariableDataEntryDataSet.VariableRow variableRow in variableRows)
					{
						// 2 = required 3 = recommended.  Did not filter forcefully in case 
						// db value changed - this errs on the side of not allowing variable
						// groups to be listed as started but not complete due to invalid or
						// out of sync data
						bool isRequired = variableRow.RequiredTypeId == 2 || variableRow.RequiredTypeId == 3;

						// Once some value has been found, further optional variables cannot change
						// the result, so they are skipped.
						if (!isRequired && hasOptionalOrRecommendedValue)
						{
							continue;
						}

						// hasRequiredValue becomes true when a required variable is empty.
						// hasOptionalOrRecommendedValue becomes true when any variable, whatever
						// its required type, has a value.
						if (!HasValue(dataSet, variableRow.VariableId))
						{
							if (isRequired)
							{
								hasRequiredValue = true;
							}
						}
						else
						{
							hasOptionalOrRecommendedValue = true;
						}

						if (hasRequiredValue)
						{
							if (hasOptionalOrRecommendedValue)
							{
								break;  // If hasRequired and hasOptional are true, this group is done being calculated 
							}
						}
					}

					DataCompletionStatus newStatus;

					// No value and no empty required variable gives NOT_STARTED; an empty required
					// variable with no value anywhere gives INCOMPLETE. Example: required A empty
					// and optional B set to 5 sets both flags and gives PARTIAL; required A set
					// with nothing else empty gives COMPLETE.
					if (!hasOptionalOrRecommendedValue && !hasRequiredValue)
					{
						newStatus = DataCompletionStatus.NOT_STARTED;
					}
					else if (!hasOptionalOrRecommendedValue && hasRequiredValue != false)
					{
						newStatus = DataCompletionStatus.INCOMPLETE;
					}
					else 
					{
						// Some value is present: with an empty required variable the status is
						// PARTIAL, otherwise COMPLETE, exactly as the flags are set above.
						if (hasRequiredValue)
						{
							newStatus = DataCompletionStatus.PARTIAL;
						}
						else
						{
							newStatus = DataCompletionStatus.COMPLETE;
						}
					}

					statusRow.DataCompletionStatusId = (int)newStatus;
				}
			}
		}

		/// <summary>
		/// Builds a status row from the group's identity and category for this project, and sets
		/// the subject and encounter ids only when they are not null. For subject-level groups the
		/// encounter id stays unset.
		/// </summary>
		private VariableDataEntryDataSet.VariableGroupStatusRow CreateNewStatusRow(VariableDataEntryDataSet dataSet, int variableGroupId, SqlInt32 subjectId, SqlInt32 encounterId)
		{
			VariableDataEntryDataSet.VariableGroupStatusRow row;
			VariableDataEntryDataSet.VariableGroupRow variableGroup = dataSet.VariableGroup.FindByVariableGroupId(variableGroupId);

			row = dataSet.VariableGroupStatus.NewVariableGroupStatusRow();
			row.VariableGroupId = variableGroupId;
			row.VariableGroupIdentity = variableGroup.VariableGroupIdentity;
			row.CategoryId = variableGroup.CategoryId;
			row.ProjectId = _projectId;

			if (!encounterId.IsNull)
			{
				row.EncounterId = encounterId.Value;
			}

			if (!subjectId.IsNull)
			{
				row.SubjectId = subjectId.Value;
			}

			dataSet.VariableGroupStatus.AddVariableGroupStatusRow(row);
			return row;
		}

		/// <summary>
		/// A row that is deleted or detached counts as no value, so a value cleared in this import
		/// makes its variable look empty.
		/// </summary>
		private static bool HasValue(VariableDataEntryDataSet dataSet, int variableId)
		{
			VariableDataEntryDataSet.VariableValueRow row = dataSet.VariableValue.FindByVariableId(variableId);

			if (row == null)
			{
				string filter = "VariableId=" + variableId;

				VariableDataEntryDataSet.VariableValueRow[] rows = (VariableDataEntryDataSet.VariableValueRow[])
					dataSet.VariableValue.Select(filter, "", DataViewRowState.Deleted);

				if (rows.Length == 1) //this should always be the case
				{
					row = rows[0];
				}
			}

			bool hasValue = row != null && row.RowState != DataRowState.Detached && row.RowState != DataRowState.Deleted;

			return hasValue;
		}

		#endregion Importing - add and persist values

		#endregion
	}
} 
