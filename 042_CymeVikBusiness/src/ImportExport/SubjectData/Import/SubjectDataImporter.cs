/*
 * Imports the rows of the "Subject" sheet of a DataSet into a project. For each row it creates the
 * subject or updates its name fields. It then either enrolls or screens a subject not yet in the
 * project, or updates site, project-specific id and dates for one already in it. Last it applies
 * login account data and the mapped variable values. Every step takes a persistData flag: with
 * false it only tallies statistics and errors in the ImportActionPlan, with true it also writes
 * through the manager classes. The plan's cache, shared by all rows, maps reference ids to
 * subjects and enrollment status, and the created and enrolled id lists let RollbackImport undo an
 * Import call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Value;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
	/// <summary>
	/// An instance is bound to one user, customer, mapping set, data set and option set; the three
	/// id lists are its only state that changes after construction.
	/// </summary>
	public sealed class SubjectDataImporter
	{
		private readonly int _customerId;
		private readonly string _changeReason;
		private readonly DataSet _data;
		private readonly SubjectDataImportMappings _importMappings;
		private readonly SubjectDataImportOptions _options;
		private readonly int _userId;
		/// <summary>
		/// Subjects whose row had at least one user column while subjects can log in; filled before
		/// any value is compared, so it includes rows that changed nothing.
		/// </summary>
		private readonly List<int> _subjectsWithUserData = new List<int>();
		/// <summary>
		/// Subjects whose SubjectId was not a persisted id when their row was read; RollbackImport
		/// deletes them with all their data.
		/// </summary>
		private readonly List<int> _subjectsCreated = new List<int>();
		/// <summary>
		/// Subjects this run moved from Canvassed or Available into the project; RollbackImport
		/// removes them from the project again.
		/// </summary>
		private readonly List<int> _subjectsEnrolled = new List<int>();

		/// <summary>
		/// Name of the DataTable read from the DataSet, also reported as the sheet in validation
		/// messages.
		/// </summary>
		internal const string SheetName = "Subject";

		internal SubjectDataImporter(int userId, int customerId, SubjectDataImportMappings importMappings, DataSet data, string changeReason, SubjectDataImportOptions options)
		{
			_customerId = customerId;
			_changeReason = changeReason;
			_userId = userId;
			_importMappings = importMappings;
			_data = data;
			_options = options;
		}

		/// <summary>
		/// Takes customerId before userId, unlike the main constructor, and supplies a fixed set of
		/// options positionally.
		/// </summary>
		internal SubjectDataImporter(int customerId, int userId, SubjectDataImportMappings importMappings, DataSet data, string changeReason) :
			this(userId, customerId, importMappings, data, changeReason, new SubjectDataImportOptions(false, true, false, false, false, true))
		{
		}

		public List<int> SubjectsEnrolled
		{
			get { return _subjectsEnrolled; }
		}

		internal List<int> SubjectsWithUserData
		{
			get { return _subjectsWithUserData; }
		}

		/// <summary>
		/// Clears the tracking lists first, so a later rollback touches only subjects from this
		/// call; without a subject sheet in the mappings nothing is read and the lists stay empty.
		/// </summary>
		internal void Import(ImportActionPlan actionPlan)
		{
			_subjectsWithUserData.Clear();
			_subjectsCreated.Clear();
			_subjectsEnrolled.Clear();

			if (!_importMappings.HaveSubjectSheet)
				return;

			LoadSubjectData(true, actionPlan);
		}

		/// <summary>
		/// Removes the recorded project memberships before deleting created subjects, so a subject
		/// that was both created and enrolled is first taken out of the project and then deleted.
		/// </summary>
		internal void RollbackImport()
		{
			foreach (var subjectId in _subjectsEnrolled)
			{
				ProjectSubjectManager.RemoveFromProject(_userId, _importMappings.ProjectRoles.ProjectId, subjectId, null, false);
			}

			foreach (var subjectId in _subjectsCreated)
			{
				SubjectManager.DeleteAndRemoveAllData(subjectId);
			}
		}

		/// <summary>
		/// The validator gets the same customer, data, mappings and options as this importer, plus
		/// the importer itself.
		/// </summary>
		internal void ValidateData(ImportActionPlan actionPlan)
		{
			var validator = new SubjectDataImportValidator(_customerId, _data, _importMappings, _options);
			validator.ValidateData(this, actionPlan);
		}

		/// <summary>
		/// Order per row matters: the subject object must exist and be cached before enrollment is
		/// checked, and user data and variables are applied only when the subject is in the project
		/// or was just added. A row rejected at enrollment still has its name fields processed.
		/// </summary>
		internal void LoadSubjectData(bool persistData, ImportActionPlan actionPlan)
		{
			DataTable subjectSheet = _data.Tables[SheetName];

			foreach (DataRow subjectRow in subjectSheet.Rows)
			{
				Subject subject = CreateSubjectOrUpdateSubjectSystemData(persistData, subjectRow, actionPlan);

				if (AddSubjectToProjectIfNotInProject(persistData, subject, subjectRow, actionPlan))
				{
					AddUserInformation(persistData, subject, subjectRow, actionPlan);
					int subjectId = subject.SubjectId;

					// Loads the subject's current variable data for the project;
					// AddSubjectVariableValues compares against it and edits it in place.
					VariableDataEntryDataSet dataSet = SubjectDataEntryManager.GetData(null, _customerId, _importMappings.ProjectRoles.ProjectId, subjectId, true, false);
					AddSubjectVariableValues(persistData, subjectId, subjectRow, dataSet, actionPlan);
				}
			}
		}

		/// <summary>
		/// Returns null for a blank cell and for text DateTime.Parse rejects. A rejection also
		/// records an InvalidFormat error naming the column, the row's reference id and the raw
		/// text. Parsing follows the current culture's date format.
		/// </summary>
		internal static DateTime? GetDate(DataRow subjectRow, SubjectImportSystemColumn column, ImportActionPlan actionPlan)
		{
			string dateString = SubjectImportUtils.GetValueFromColumn(column, subjectRow);
			if (string.IsNullOrEmpty(dateString))
				return null;

			try
			{
				return DateTime.Parse(dateString);
			}
			catch
			{
				string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);
				actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidFormat", SheetName, column.FullName, referenceId, dateString));
				return null;
			}
		}

		/// <summary>
		/// True as soon as any of the five login columns (username, password, email, active flag,
		/// notifications) is non-null; AddUserInformation uses this to skip rows that never touch
		/// the account.
		/// </summary>
		internal static bool HasAnyUserData(DataRow subjectRow)
		{
			if (!IsUsernameNull(subjectRow))
				return true;

			if (!IsPasswordNull(subjectRow))
				return true;

			if (!IsEmailNull(subjectRow))
				return true;

			if (!IsUserActiveNull(subjectRow))
				return true;

			if (!IsReceiveNotificationsNull(subjectRow))
				return true;

			return false;
		}

		/// <summary>
		/// Uses int.MinValue for "no site" in three cases. A subject already in the project with no
		/// SiteCode column gets no error. A blank code is an error only for a subject not yet in
		/// the project or when blanks mean delete. A code the mappings don't know is an InvalidSite
		/// error. Example: existing subject, blank cell, TreatBlankAsDelete false gives
		/// int.MinValue and no error.
		/// </summary>
		internal static int ValidateAndGetSiteId(string referenceId, DataRow subjectRow, bool isSubjectInProject, bool treatBlankAsDelete, SubjectDataImportMappings importMappings, ImportActionPlan actionPlan)
		{
			if (isSubjectInProject && !SubjectImportUtils.DoesColumnExist(SubjectImportSystemColumn.SiteCode, subjectRow))
				return int.MinValue;

			if (IsSiteCodeNull(subjectRow))
			{
				if (!isSubjectInProject || treatBlankAsDelete)
				{
					actionPlan.AddError(new ValidationMessage("SubjectImport.MissingData", SheetName, SubjectImportSystemColumn.SiteCode.FullName, referenceId));
				}
				return int.MinValue;
			}

			string siteCode = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.SiteCode, subjectRow);
			int siteId = importMappings.GetSiteId(siteCode);
			if (siteId == int.MinValue)
			{
				actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidSite", SheetName, siteCode, referenceId));
				return int.MinValue;
			}
			return siteId;
		}

		/// <summary>
		/// Walks every mapped data export column of the sheet and pushes changed values into the
		/// loaded data set. Along the way it collects changed variable ids, variables needing a
		/// change reason and groups whose dependencies changed. It then recalculates group entry
		/// status and saves.
		/// </summary>
		private void AddSubjectVariableValues(bool persistData, int subjectId, DataRow subjectRow, VariableDataEntryDataSet dataSet, ImportActionPlan actionPlan)
		{
			bool areSubjectsScreened = _importMappings.ProjectValue.AreSubjectsScreened;
			bool useElectronicSignatures = _importMappings.ProjectValue.UseElectronicSignatures;

			var varIdsDependentOnChangedVars = new HashSet<int>();

			int projectId = _importMappings.ProjectRoles.ProjectId;
			string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);
			IList<int> groupsThatUseRandomization = new List<int>();
			IList<int> varIdsThatChanged = new List<int>();
			IList<int> changeReasonVarIds = new List<int>();

			IList<string> dataExportNames = _importMappings.GetDataExportNames(SheetName);

			// "#S" counts subject-category variables and "#PS" all others; each variable below
			// picks its bucket by category.
			VariableImportStatistics subjectVarImportStats = actionPlan.GetVariableImportStatistics("#S");
			VariableImportStatistics subjectProjectVarImportStats = actionPlan.GetVariableImportStatistics("#PS");

			foreach (string dataExportName in dataExportNames)
			{
				// A DBNull cell's ToString gives an empty string, so a missing cell counts as
				// blank.
				string val = subjectRow[dataExportName].ToString();

				// With TreatBlankAsDelete a blank cell is still processed, so it can clear an
				// existing value.
				if (!StringUtils.IsEmpty(val) || _options.TreatBlankAsDelete)
				{
					val = val.Trim();
					Variable variable = _importMappings.GetVariable(dataExportName);
					if (variable == null)
					{
						actionPlan.AddError(new ValidationMessage("SubjectImport.NoVariableForDataExportName", dataExportName));
						continue;
					}

					// System variables are skipped without an error.
					if (variable.IsSystemVariable)
					{
						continue;
					}

					// Encounter-level variables are rejected on this sheet, with "Encounter" named
					// as the expected sheet.
					if (variable.CategoryId == (int) VariableCategory.StudyEvent)
					{
						actionPlan.AddError(new ValidationMessage("SubjectImport.VariableWrongCategory", dataExportName, "Encounter", SheetName));
						continue;
					}

					int variableGroupId = variable.VariableGroupId;

					// A true result skips the variable; the randomization group list passed here
					// is new and empty for each row.
					if (SubjectImportUtils.CheckIfVariablePartOfSignedVariableGroup(referenceId, dataSet, variable, val, useElectronicSignatures,
					                                                   _options.TreatBlankAsDelete, groupsThatUseRandomization,
					                                                   SheetName, actionPlan))
						continue;

					bool varHasValue = !_options.TreatBlankAsDelete;

					ValueUpdateResult result = SubjectImportDataEntryDataSetAdaptor.AddNewVariableValue(projectId, dataSet, subjectId, referenceId, SheetName, variable, val, varHasValue, actionPlan);

					if (result.DidValueChange)
					{
						varIdsThatChanged.Add(variable.VariableId);

						// Only changed variables that take part in a group dependency add their
						// own group id to the set used for status recalculation.
						if (SubjectImportUtils.IsVariableUsedInVariableGroupDependency(dataSet, variable))
						{
							varIdsDependentOnChangedVars.Add(variableGroupId);
						}
					}

					if (result.RequiresChangeReason)
					{
						changeReasonVarIds.Add(variable.VariableId);
					}

					VariableImportStatistics stats = variable.CategoryId == (int) VariableCategory.Subject ? subjectVarImportStats : subjectProjectVarImportStats;

					SubjectImportUtils.UpdateStatisticFromResult(stats, result);
				}
			}

			// One change reason, the one given to the importer, is applied to every variable whose
			// update requires one.
			SubjectImportDataEntryDataSetAdaptor.AddChangeReason(dataSet, changeReasonVarIds, _changeReason, _importMappings);

			HashSet<int> subjectVarGroupIds = _importMappings.GetVariableGroupsImported(VariableGroupCategory.Subject);
			HashSet<int> subjectProjectVarGroupIds = _importMappings.GetVariableGroupsImported(VariableGroupCategory.SubjectProject);

			// A true result marks a group whose status could not be determined; the reference id
			// is then reported under "#S", and under "#PS" in the next check.
			if (SubjectImportDataEntryDataSetAdaptor.CalculateVariableGroupDataEntryStatus(dataSet, subjectVarGroupIds, projectId, subjectId, null, varIdsDependentOnChangedVars))
			{
				actionPlan.AddToEncountersWithSubjectsWithUnknownVariableGroups("#S", referenceId);
			}

			if (SubjectImportDataEntryDataSetAdaptor.CalculateVariableGroupDataEntryStatus(dataSet, subjectProjectVarGroupIds, projectId, subjectId, null, varIdsDependentOnChangedVars))
			{
				actionPlan.AddToEncountersWithSubjectsWithUnknownVariableGroups("#PS", referenceId);
			}

			// Errors.Count covers all rows so far. Once any row has added an error, no later row's
			// variable data is saved, even on a real run.
			if (persistData && actionPlan.Errors.Count == 0)
			{
				SubjectDataEntryManager.UpdateSubjectVariableData(_userId, projectId, subjectId, areSubjectsScreened, CollectionUtils.EmptyIntList, dataSet, (IList<BinaryDocumentInfo>) null, false);
			}
		}

		/// <summary>
		/// Returns early when subjects can't log in or the row has no user columns. A subject
		/// without a User gets a new one, attached to the subject only on a real run. Each column
		/// is compared with the account, counted in statistics and applied only when persisting. At
		/// the end the subject is saved if anything changed.
		/// </summary>
		private void AddUserInformation(bool persistData, Subject subject, DataRow subjectRow, ImportActionPlan actionPlan)
		{
			if (!_importMappings.SubjectsCanLogin || !HasAnyUserData(subjectRow))
				return;

			_subjectsWithUserData.Add(subject.SubjectId);

			bool isNewUser = false;
			User user = subject.User;

			if (user == null)
			{
				isNewUser = true;
				user = new User(_userId, _customerId, UserType.Subject);
				if (persistData)
				{
					subject.User = user;
				}
			}

			VariableImportStatistics stats = actionPlan.GetVariableImportStatistics("#S");
			bool subjectDataChanged = false;

			string username = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.Username, subjectRow);

			if (username != null)
			{
				ValueUpdateResult result = SubjectImportUtils.CompareValues(user.Username, username);
				if (result.DidValueChange)
				{
					subjectDataChanged = true;
					if (persistData)
					{
						user.Username = username;
					}
					SubjectImportUtils.UpdateStatisticFromResult(stats, result);
				}
			}

			string password = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.Password, subjectRow);

			if (password != null)
			{
				// The first constructor flag is used for an account with no stored password and
				// the second for a mismatch with the stored hash; a matching password leaves the
				// all-false result, meaning no change.
				var result = new ValueUpdateResult(false, false, false);
				if (String.IsNullOrEmpty(user.OriginalPassword))
				{
					result = new ValueUpdateResult(true, false, false);
				}
				else if (!PasswordHash.DoesPasswordMatch(password, user.OriginalPassword))
				{
					result = new ValueUpdateResult(false, true, false);
				}

				if (persistData && result.DidValueChange)
				{
					user.SetAndHashPassword(password);
				}

				if (result.DidValueChange)
				{
					subjectDataChanged = true;
					SubjectImportUtils.UpdateStatisticFromResult(stats, result);
				}
			}

			if (!SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.IsUserActive, subjectRow))
			{
				// Reads .Value directly, so a non-null cell is expected to give a yes/no value.
				bool val = SubjectImportUtils.GetYesNoValue(SubjectImportSystemColumn.IsUserActive, subjectRow).Value;

				if (val != user.IsActive)
				{
					subjectDataChanged = true;
					if (persistData)
					{
						user.IsActive = val;
					}
					// Always counted as an update, even for a new user.
					stats.Updated++;
				}
			}

			string email = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.Email, subjectRow);
			// True whenever the email column gives a value, changed or not; used after the
			// comparisons.
			bool hasEmail = email != null;
			if (email != null)
			{
				ValueUpdateResult result = SubjectImportUtils.CompareValues(user.EmailAddress, email);
				if (result.DidValueChange)
				{
					subjectDataChanged = true;
					if (persistData)
					{
						user.EmailAddress = email;
						// IsActive here already reflects an active flag applied earlier in this
						// call.
						if (_options.SetEmailAsVerified && user.IsActive)
						{
							user.IsVerified = true;
						}
					}
					SubjectImportUtils.UpdateStatisticFromResult(stats, result);
				}
			}

			if (!SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.ReceiveNotifications, subjectRow))
			{
				int projectId = _importMappings.ProjectRoles.ProjectId;
				bool val = SubjectImportUtils.GetYesNoValue(SubjectImportSystemColumn.ReceiveNotifications, subjectRow).Value;

				// The notification choice is kept per project and counted in the "#PS" bucket: as
				// added for a new user, as updated otherwise.
				if (val != user.ShouldSendNotifications(projectId))
				{
					subjectDataChanged = true;
					if (persistData)
					{
						user.SetSendNotifications(projectId, val);
					}

					VariableImportStatistics stats2 = actionPlan.GetVariableImportStatistics("#PS");

					if (isNewUser)
					{
						stats2.Added++;
					}
					else
					{
						stats2.Updated++;
					}
				}
			}

			// Since an existing user could need this verification alone.
			if (persistData && !subjectDataChanged && hasEmail && _options.SetEmailAsVerified)
				subjectDataChanged = true;

			// Writes happen only on a real run with at least one change; a dry run leaves the user
			// untouched.
			if (persistData && subjectDataChanged)
			{
				// With SetEmailAsVerified the account is marked verified whether or not the email
				// changed. Otherwise a new user gets a fixed password that is expired at once.
				if (_options.SetEmailAsVerified)
				{
					user.IsVerified = true;
				}
				else if (isNewUser)
				{
					user.SetAndHashPassword("<TEMPORARY_PASSWORD>");
					user.ExpirePassword();
				}

				// Saves the subject, including a User attached above for a new account.
				SubjectManager.UpdateData(subject);

				// A verification email goes out only for a new, active account with an email when
				// emails are not auto-verified. The portal is picked from the subject's site, or
				// the default.
				if (!_options.SetEmailAsVerified && isNewUser && hasEmail && user.IsActive && _importMappings.SubjectsCanLogin)
				{
					int siteId = subject.Enrollment.ProjectSubject.SiteId;
					Portal portal = PortalUtils.GetForSiteOrDefault(_importMappings.Portals, siteId);
					ServiceLocator<IEmailServices>.Instance.SendEmailAddressVerificationEmail(portal, user, subject, null);
				}
			}
		}

		/// <summary>
		/// Finds the subject by reference id in the plan cache, or builds a new one with an
		/// Enrollment and caches it. An unpersisted id marks the subject as new and counts one "#S"
		/// Added. First, middle and last name are then compared, with a change reason stored when
		/// required and enabled. The subject is saved once if anything changed.
		/// </summary>
		private Subject CreateSubjectOrUpdateSubjectSystemData(bool persistData, DataRow subjectRow, ImportActionPlan actionPlan)
		{
			string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);
			bool subjectDataChanged = false;
			bool subjectIsNew = false;

			VariableImportStatistics stats = actionPlan.GetVariableImportStatistics("#S");

			Subject subject = actionPlan.Cache.GetSubjectFromReferenceId(referenceId);
			if (subject == null)
			{
				subject = new Subject(_customerId, _userId);
				subject.Enrollment = new Enrollment(_userId, subject.SubjectId, _importMappings.ProjectRoles, _importMappings.ProjectValue);
				subject.ReferenceId = referenceId;

				// Cached right away, so a later row with the same reference id reuses this object
				// instead of building another.
				actionPlan.Cache.ReferenceIdToSubjectDictionary[referenceId] = subject;
			}

			// Also true for a cached subject an earlier row built but never saved, so it again
			// counts as added.
			if (!EntityIdManager.IsIdForPersistedEntity(subject.SubjectId))
			{
				subjectDataChanged = true;
				subjectIsNew = true;
				stats.Added++;
			}

			if (!IsFirstNameNull(subjectRow))
			{
				string newVal = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.FirstName, subjectRow);

				ValueUpdateResult result = SubjectImportUtils.CompareValues(subject.FirstName, newVal);
				if (result.DidValueChange)
				{
					subjectDataChanged = true;
					if (persistData)
					{
						subject.FirstName = newVal;
						if (result.RequiresChangeReason && _importMappings.ProjectValue.UseChangeReason)
						{
							subject.FirstNameChangeReason = _changeReason;
						}
					}
					SubjectImportUtils.UpdateStatisticFromResult(stats, result);
				}
			}

			if (!IsMiddleInitialNull(subjectRow))
			{
				string newVal = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.MiddleInitial, subjectRow);

				ValueUpdateResult result = SubjectImportUtils.CompareValues(subject.MiddleInitial, newVal);
				if (result.DidValueChange)
				{
					subjectDataChanged = true;
					if (persistData)
					{
						subject.MiddleInitial = newVal;
						if (result.RequiresChangeReason && _importMappings.ProjectValue.UseChangeReason)
						{
							subject.MiddleInitialChangeReason = _changeReason;
						}
					}
					SubjectImportUtils.UpdateStatisticFromResult(stats, result);
				}
			}

			if (!IsLastNameNull(subjectRow))
			{
				string newVal = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.LastName, subjectRow);

				ValueUpdateResult result = SubjectImportUtils.CompareValues(subject.LastName, newVal);
				if (result.DidValueChange)
				{
					subjectDataChanged = true;
					if (persistData)
					{
						subject.LastName = newVal;
						if (result.RequiresChangeReason && _importMappings.ProjectValue.UseChangeReason)
						{
							subject.LastNameChangeReason = _changeReason;
						}
					}
					SubjectImportUtils.UpdateStatisticFromResult(stats, result);
				}
			}

			if (persistData && subjectDataChanged)
			{
				SubjectManager.UpdateData(subject);
			}

			// Recorded for rollback even on a dry run; the ProjectSubject gets the subject's id
			// only when persisting.
			if (subjectIsNew)
			{
				_subjectsCreated.Add(subject.SubjectId);
				if (persistData)
				{
					subject.Enrollment.ProjectSubject.SubjectId = subject.SubjectId;
				}
			}

			// Later lookups by reference id read this map; it is refreshed for every row, new or
			// existing.
			actionPlan.Cache.ReferenceIdToSubjectIdDictionary[referenceId] = subject.SubjectId;

			if (subjectIsNew)
			{
				actionPlan.AddToEncountersAdded("#S", referenceId);
			}
			else
			{
				actionPlan.AddToEncountersModified("#S", referenceId);
			}

			return subject;
		}

		/// <summary>
		/// Each of the three updaters runs, so all their statistics are counted. The ProjectSubject
		/// row is saved once if any of them reports a change.
		/// </summary>
		private void UpdateProjectSubjectData(bool persistData, Subject subject, DataRow subjectRow, ImportActionPlan actionPlan)
		{
			bool siteIdChanged = UpdateSiteId(persistData, subject, subjectRow, actionPlan);
			bool projectSpecificIdChanged = UpdateProjectSpecificId(persistData, subject, subjectRow, actionPlan);
			bool enrollmentDateOrScreeningDateChanged = UpdateEnrollmentAndScreeningDate(persistData, subject, subjectRow, actionPlan);

			if (persistData && (siteIdChanged || projectSpecificIdChanged || enrollmentDateOrScreeningDateChanged))
			{
				ProjectSubjectManager.UpdateData(subject.Enrollment.ProjectSubject.DataSet.ProjectSubject[0]);
			}
		}

		/// <summary>
		/// Runs only when the project shows these dates. A blank or unparsable date leaves the
		/// stored value alone. Each differing date adds one "#PS" update. Example: screening date
		/// equal to the stored one and enrollment date different gives Updated +1 and a true
		/// result.
		/// </summary>
		private bool UpdateEnrollmentAndScreeningDate(bool persistData, Subject subject, DataRow subjectRow, ImportActionPlan actionPlan)
		{
			if (!_importMappings.ProjectValue.ShowScreeningAndEnrollmentDate)
			{
				return false;
			}

			bool changed = false;

			DateTime? enrollmentDate = GetDate(subjectRow, SubjectImportSystemColumn.EnrollmentDate, actionPlan);
			DateTime? screeningDate = GetDate(subjectRow, SubjectImportSystemColumn.ScreeningDate, actionPlan);
			VariableImportStatistics stats = actionPlan.GetVariableImportStatistics("#PS");

			// A nullable compare: a parsed date differs from a stored null too, so a first-time
			// date counts as an update.
			if (screeningDate.HasValue && screeningDate != subject.Enrollment.ProjectSubject.ScreeningDate)
			{
				stats.Updated++;
				changed = true;
				if (persistData)
				{
					subject.Enrollment.ProjectSubject.ScreeningDate = screeningDate;
					if (_importMappings.ProjectValue.UseChangeReason && subject.Enrollment.ProjectSubject.ScreeningDate != null)
					{
						subject.Enrollment.ProjectSubject.ScreeningDateChangeReason = _changeReason;
					}
				}
			}

			if (enrollmentDate.HasValue && enrollmentDate != subject.Enrollment.ProjectSubject.EnrollmentDate)
			{
				stats.Updated++;
				changed = true;
				if (persistData)
				{
					subject.Enrollment.ProjectSubject.EnrollmentDate = enrollmentDate;
					if (_importMappings.ProjectValue.UseChangeReason && subject.Enrollment.ProjectSubject.EnrollmentDate != null)
					{
						subject.Enrollment.ProjectSubject.EnrollmentDateChangeReason = _changeReason;
					}
				}
			}

			return changed;
		}

		/// <summary>
		/// A blank id never clears the stored one. The compare ignores case, so "ab12" against
		/// stored "AB12" is no change and the stored casing stays.
		/// </summary>
		private bool UpdateProjectSpecificId(bool persistData, Subject subject, DataRow subjectRow, ImportActionPlan actionPlan)
		{
			if (!_importMappings.ProjectValue.UseProjectSpecificId)
				return false;

			string projectSpecificId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ProjectSpecificId, subjectRow);

			if (string.IsNullOrEmpty(projectSpecificId))
				return false;

			string currentProjectSpecificId = subject.Enrollment.ProjectSubject.ProjectSpecificId;

			if (!StringUtils.IsEqualIgnoreCase(currentProjectSpecificId, projectSpecificId))
			{
				if (persistData)
				{
					subject.Enrollment.ProjectSubject.ProjectSpecificId = projectSpecificId;

					if (_importMappings.ProjectValue.UseChangeReason)
					{
						subject.Enrollment.ProjectSubject.ProjectSpecificIdChangeReason = _changeReason;
					}
				}

				VariableImportStatistics stats = actionPlan.GetVariableImportStatistics("#PS");
				stats.Updated++;
				return true;
			}

			return false;
		}

		/// <summary>
		/// A blank or unknown site code returns false without recording an error; only a known,
		/// different site is applied and counted.
		/// </summary>
		private bool UpdateSiteId(bool persistData, Subject subject, DataRow subjectRow, ImportActionPlan actionPlan)
		{
			string siteCode = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.SiteCode, subjectRow);

			if (string.IsNullOrEmpty(siteCode))
				return false;

			int siteId = _importMappings.GetSiteId(siteCode);
			if (siteId == int.MinValue)
				return false;

			int currentSiteId = subject.Enrollment.ProjectSubject.SiteId;

			if (siteId != currentSiteId)
			{
				if (persistData)
				{
					subject.Enrollment.ProjectSubject.SetSiteId(siteId, _importMappings.ProjectRoles);

					if (_importMappings.ProjectValue.UseChangeReason)
					{
						subject.Enrollment.ProjectSubject.SiteIdChangeReason = _changeReason;
					}
				}

				VariableImportStatistics stats = actionPlan.GetVariableImportStatistics("#PS");
				stats.Updated++;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Statuses Willing through Discontinuing count as already in the project: the row is
		/// recorded as modified and site, id and dates are updated. Canvassed and Available are
		/// added. Any other status records InvalidSubjectStatus and returns false, which skips user
		/// data and variables for the row.
		/// </summary>
		private bool AddSubjectToProjectIfNotInProject(bool persistData, Subject subject, DataRow subjectRow, ImportActionPlan actionPlan)
		{
			EnrollmentStatus status = actionPlan.Cache.GetEnrollmentStatus(subject.ReferenceId);
            if (status == EnrollmentStatus.Willing || status == EnrollmentStatus.Screening || status == EnrollmentStatus.Screened ||
                status == EnrollmentStatus.Enrolled || status == EnrollmentStatus.Discontinuing)
			{
				actionPlan.AddToEncountersModified("#PS", subject.ReferenceId);
				UpdateProjectSubjectData(persistData, subject, subjectRow, actionPlan);
				return true;
			}

			if (status != EnrollmentStatus.Canvassed && status != EnrollmentStatus.Available)
			{
				actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidSubjectStatus", SheetName, subject.ReferenceId, status.ToString()));
				return false;
			}

			actionPlan.AddToEncountersAdded("#PS", subject.ReferenceId);
			// Passes false for "in project", so a blank site code is always an error here.
			int siteId = ValidateAndGetSiteId(subject.ReferenceId, subjectRow, false, _options.TreatBlankAsDelete, _importMappings, actionPlan);
			if (siteId == int.MinValue)
				return false;

			if (persistData)
			{
				// Projects that screen subjects screen the new one; all others enroll it directly.
				if (_importMappings.ProjectValue.AreSubjectsScreened)
				{
					subject.Enrollment.Screen();
				}
				else
				{
					subject.Enrollment.Enroll();
				}
			}

			VariableImportStatistics stats = actionPlan.GetVariableImportStatistics("#PS");

			// When the project uses project-specific ids, a missing one stops the row after Screen
			// or Enroll was already applied in memory. With an id present, a new enrollment adds 2
			// to "#PS" Added: one here and one below.
			if (_importMappings.ProjectValue.UseProjectSpecificId)
			{
				if (IsProjectSpecificIdNull(subjectRow))
				{
					actionPlan.AddError(new ValidationMessage("SubjectImport.MissingData", SheetName, SubjectImportSystemColumn.ProjectSpecificId.FullName, subject.ReferenceId));
					return false;
				}

				stats.Added++;
				if (persistData)
				{
					string projectSpecificId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ProjectSpecificId, subjectRow);
					subject.Enrollment.ProjectSubject.ProjectSpecificId = projectSpecificId;
					subject.Enrollment.ProjectSubject.SubjectId = subject.SubjectId;
				}
			}
			
			// Its true/false result is not needed here, since the ProjectSubject is saved below in
			// any case.
			UpdateEnrollmentAndScreeningDate(persistData, subject, subjectRow, actionPlan);

			stats.Added++;
			if (persistData)
			{
				subject.Enrollment.ProjectSubject.SetSiteId(siteId, _importMappings.ProjectRoles);
				ProjectSubjectManager.UpdateData(subject.Enrollment.ProjectSubject.DataSet.ProjectSubject[0]);
			}
			// Recorded even on a dry run, once the site and required columns passed.
			_subjectsEnrolled.Add(subject.SubjectId);
			return true;
		}

		/// <summary>
		/// This and the helpers below each ask SubjectImportUtils.IsColumnNull about one system
		/// column of the row.
		/// </summary>
		internal static bool IsEmailNull(DataRow subjectRow)
		{
			return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.Email, subjectRow);
		}

		private static bool IsFirstNameNull(DataRow subjectRow)
		{
			return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.FirstName, subjectRow);
		}

		private static bool IsMiddleInitialNull(DataRow subjectRow)
		{
			return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.MiddleInitial, subjectRow);
		}

		private static bool IsLastNameNull(DataRow subjectRow)
		{
			return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.LastName, subjectRow);
		}

		internal static bool IsPasswordNull(DataRow subjectRow)
		{
			return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.Password, subjectRow);
		}

		internal static bool IsProjectSpecificIdNull(DataRow subjectRow)
		{
			return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.ProjectSpecificId, subjectRow);
		}

		private static bool IsReceiveNotificationsNull(DataRow subjectRow)
		{
			return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.ReceiveNotifications, subjectRow);
		}

		internal static bool IsSiteCodeNull(DataRow subjectRow)
		{
			return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.SiteCode, subjectRow);
		}

		internal static bool IsUsernameNull(DataRow subjectRow)
		{
			return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.Username, subjectRow);
		}

		private static bool IsUserActiveNull(DataRow subjectRow)
		{
			return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.IsUserActive, subjectRow);
		}
	}
}
