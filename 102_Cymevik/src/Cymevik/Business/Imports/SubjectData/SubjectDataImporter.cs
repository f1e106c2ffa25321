/*
 * Imports the rows of a DataSet's "Subject" table into subjects, their project enrollment,
 * optional login users and variable values. LoadSubjectData walks each row: it finds or creates
 * the subject through the action plan's cache, then enrolls it or updates its project data, and
 * writes user details and variable values only when that step succeeds. Steps compare new values
 * with current ones, count changes in the action plan's statistics and add errors to the plan, and
 * the persistData flag decides whether changes are written or only counted. Import empties the
 * created and enrolled id lists before loading, and RollbackImport later undoes what those lists
 * hold.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Imports.SubjectData {
	using DataSet = System.Data.DataSet;
	public sealed class SubjectDataImporter {
		/// <summary>
		/// Name of the DataSet table that holds the subject rows; it is also passed as the sheet
		/// name in validation messages.
		/// </summary>
		internal const string SheetName = "Subject";

		private readonly int _customerId;
		private readonly string _changeReason;

		private readonly DataSet _data;
		private readonly SubjectDataImportMappings _importMappings;
		private readonly SubjectDataImportOptions _options;
		private readonly int _userId;

		public List<int> SubjectsEnrolled { get { return _subjectsEnrolled; } }

		internal List<int> SubjectsWithUserData { get { return _subjectsWithUserData; } }

		/// <summary>
		/// Subjects whose row had user data in a project that allows login; filled even when data
		/// is not persisted.
		/// </summary>
		private readonly List<int> _subjectsWithUserData = new List<int>();

		/// <summary>
		/// Ids of subjects this import created; RollbackImport deletes them with all their data.
		/// </summary>
		private readonly List<int> _subjectsCreated = new List<int>();

		/// <summary>
		/// Ids of subjects this import added to the project; RollbackImport removes them from the
		/// project before it deletes the created subjects.
		/// </summary>
		private readonly List<int> _subjectsEnrolled = new List<int>();


		internal SubjectDataImporter(int userId, int customerId, SubjectDataImportMappings importMappings, DataSet data,
			                            string changeReason, SubjectDataImportOptions options) {
			_customerId = customerId;
			_changeReason = changeReason;
			_userId = userId;
			_importMappings = importMappings;
			_data = data;
			_options = options;
		}

		/// <summary>
		/// This overload takes the customer id before the user id and forwards them in the main
		/// constructor's order; its default options turn on only AllowSubjectsToExist.
		/// </summary>
		internal SubjectDataImporter(int customerId, int userId, SubjectDataImportMappings importMappings, DataSet data, string changeReason)
			: this(userId, customerId, importMappings, data, changeReason, new SubjectDataImportOptions(false, true, false, false, false)) {}


		/// <summary>
		/// Clears the tracking lists first, so a later rollback undoes only this run, then loads
		/// every row with persisting on; nothing happens when the mappings have no subject sheet.
		/// </summary>
		internal void Import(ImportActionPlan actionPlan) {
			_subjectsWithUserData.Clear();
			_subjectsCreated.Clear();
			_subjectsEnrolled.Clear();

			if (!_importMappings.HaveSubjectSheet) {
				return;
			}

			LoadSubjectData(true, actionPlan);
		}


		/// <summary>
		/// Works in two passes: first each enrolled subject leaves the mapped project, then each
		/// created subject is deleted. A subject that was both created and enrolled goes through
		/// both passes.
		/// </summary>
		internal void RollbackImport() {
			foreach (var subjectId in _subjectsEnrolled) {
				ProjectSubjectManager.RemoveFromProject(_userId, _importMappings.ProjectRoles.ProjectId, subjectId, null, false);
			}

			foreach (var subjectId in _subjectsCreated) {
				SubjectManager.DeleteAndRemoveAllData(subjectId);
			}
		}

		/// <summary>
		/// The checks are done by SubjectDataImportValidator, which receives this importer, the
		/// options and the action plan.
		/// </summary>
		internal void ValidateData(ImportActionPlan actionPlan) {
			var validator = new SubjectDataImportValidator(_customerId, _data, _importMappings, _options);
			validator.ValidateData(this, actionPlan);
		}


		/// <summary>
		/// With persistData false, the walk still builds in-memory subjects, fills the cache and
		/// counts statistics, but skips the writes guarded by that flag. The subject step always
		/// runs for a row, while a failed project step skips that row's user and variable steps.
		/// </summary>
		internal void LoadSubjectData(bool persistData, ImportActionPlan actionPlan) {
			var subjectTable = _data.Tables[SheetName];
			foreach (DataRow subjectRow in subjectTable.Rows) {
				var subject = CreateSubjectOrUpdateSubjectSystemData(persistData, subjectRow, actionPlan);

				if (AddSubjectToProjectIfNotInProject(persistData, subject, subjectRow, actionPlan)) {
					AddUserInformation(persistData, subject, subjectRow, actionPlan);

					var subjectId = subject.SubjectId;
					// Current variable data is loaded fresh for each subject; the variable step
					// changes it and, when persisting, saves it back.
					var dataSet = SubjectDataEntryManager.GetData(_customerId, _importMappings.ProjectRoles.ProjectId, subjectId, true);
					AddSubjectVariableValues(persistData, subjectId, subjectRow, dataSet, actionPlan);
				}
			}
		}


		/// <summary>
		/// Example: a row with only an email filled returns true at the email check; a row with all
		/// five user columns null returns false.
		/// </summary>
		internal static bool HasAnyUserData(DataRow subjectRow) {
			if (!IsUserNameNull(subjectRow)) {
				return true;
			}

			if (!IsPasswordNull(subjectRow)) {
				return true;
			}

			if (!IsEmailNull(subjectRow)) {
				return true;
			}

			if (!IsUserActiveNull(subjectRow)) {
				return true;
			}

			if (!IsReceiveNotificationsNull(subjectRow)) {
				return true;
			}

			return false;
		}


		/// <summary>
		/// Returns the mapped site id, or int.MinValue when there is none. Callers must test for
		/// that sentinel, because an error is added only in some of those cases.
		/// </summary>
		internal static int ValidateAndGetSiteId(string referenceId, DataRow subjectRow, bool isSubjectInProject, bool treatBlankAsDelete, SubjectDataImportMappings importMappings, ImportActionPlan actionPlan) {
			// if not in project, then unset and unused column is treated as a null
			if (isSubjectInProject && !SubjectImportUtils.DoesColumnExist(SubjectImportSystemColumn.SiteCode, subjectRow)) {
				// A subject already in the project, on a sheet with no site column, keeps its site
				// and gets no error.
				return int.MinValue;
			}

			if (IsSiteCodeNull(subjectRow)) {
				// in order to remove a subject, they must be removed from the site and not just the project
				if (!isSubjectInProject || treatBlankAsDelete) {
					actionPlan.AddError(new ValidationMessage("SubjectImport.MissingData", SheetName, SubjectImportSystemColumn.SiteCode.FullName, referenceId));
				}
				return int.MinValue;
			}

			var siteCode = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.SiteCode, subjectRow);
			var siteId = importMappings.GetSiteId(siteCode);
			// A code unknown to the mappings comes back as int.MinValue and is reported as an
			// invalid site.
			if (siteId == int.MinValue) {
				actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidSite", SheetName, siteCode, referenceId));
				return int.MinValue;
			}
			return siteId;
		}

		#region Private

		/// <summary>
		/// Puts every mapped column of the sheet into the subject's data entry set in memory, then
		/// adds change reasons and group status, and saves the set once at the end.
		/// </summary>
		private void AddSubjectVariableValues(bool persistData, int subjectId, DataRow subjectRow, VariableDataEntryDataSet dataSet, ImportActionPlan actionPlan) {
			var subjectsAreScreened = _importMappings.ProjectValue.AreSubjectsScreened;

			var variableGroupsModified = new HashSet<int>();
			var projectId = _importMappings.ProjectRoles.ProjectId;
			var referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);
			IList<int> variablesModified = new List<int>();
			IList<int> changeReasonsRequired = new List<int>();

			var dataExportNames = _importMappings.GetDataExportNames(SheetName);

			var subjectVariableStatistics = actionPlan.GetVariableImportStatistics("#S");
			var projectSubjectVariableStatistics = actionPlan.GetVariableImportStatistics("#PS");
			foreach (var dataExportName in dataExportNames) {
				// DBNull.ToString gives an empty string, so null cells take the blank path. With
				// TreatBlankAsDelete on, the empty value goes on to the adaptor instead of being
				// skipped.
				var valueEntered = subjectRow[dataExportName].ToString();
				if (StringUtils.IsEmpty(valueEntered) && !_options.TreatBlankAsDelete) {
					// nothing entered for this question
					continue;
				}

				valueEntered = valueEntered.Trim();

				var variable = _importMappings.GetVariable(dataExportName);
				if (variable == null) {
					actionPlan.AddError(new ValidationMessage("SubjectImport.NoVariableForDataExportName", dataExportName));
					continue;
				}

				// System variables are skipped without an error.
				if (variable.IsSystemVariable) {
					continue;
				}

				// Category 3 variables are rejected here with the wrong-category message; the
				// row's other columns still import.
				if (variable.CategoryId == 3) {
					actionPlan.AddError(new ValidationMessage("SubjectImport.VariableWrongCategory", dataExportName, "Encounter", SheetName));
					continue;
				}

				// for speed, we are calling SubjectImportDataEntryDataSetAdaptor methods as opposed to calling a
				// method on the Subject class that calls into the database after each new variable value
				var result = SubjectImportDataEntryDataSetAdaptor.AddNewVariableValue(_userId, projectId, dataSet, subjectId, referenceId, 
				                                                                      SheetName, variable, valueEntered, 
																					  actionPlan);

				// Group ids are gathered only for changed variables that a variable group
				// dependency uses, and are passed to the status calculation below.
				if (result.DidValueChange) {
					variablesModified.Add(variable.VariableId);
					if (SubjectImportUtils.IsVariableUsedInVariableGroupDependency(dataSet, variable)) {
						variableGroupsModified.Add(variable.VariableGroupId);
					}
				}

				if (result.RequiresChangeReason) {
					changeReasonsRequired.Add(variable.VariableId);
				}

				// Counts go to the "#S" statistics for category 1 variables and to "#PS" for all
				// others.
				var statistic = variable.CategoryId == 1 ? subjectVariableStatistics : projectSubjectVariableStatistics;
				SubjectImportUtils.UpdateStatisticFromResult(statistic, result);
			}

			// add the change reason(s) if there are any and we're importing subject variable data
			SubjectImportDataEntryDataSetAdaptor.AddChangeReason(dataSet, changeReasonsRequired, _changeReason, _importMappings);

			var subjectVariableGroups = _importMappings.GetVariableGroupsImported(VariableGroupCategory.SUBJECT);
			var projectSubjectVariableGroups = _importMappings.GetVariableGroupsImported(VariableGroupCategory.PROJECT_SUBJECT);

			// Both group categories are checked against the same set of modified groups. A true
			// result puts the reference id on that category's list of unknown variable groups.
			if (SubjectImportDataEntryDataSetAdaptor.CalculateVariableGroupDataEntryStatus(dataSet, subjectVariableGroups, projectId, subjectId, null, variableGroupsModified)) {
				actionPlan.AddToEncountersWithSubjectsWithUnknownVariableGroups("#S", referenceId);
			}

			if (SubjectImportDataEntryDataSetAdaptor.CalculateVariableGroupDataEntryStatus(dataSet, projectSubjectVariableGroups, projectId, subjectId, null, variableGroupsModified)) {
				actionPlan.AddToEncountersWithSubjectsWithUnknownVariableGroups("#PS", referenceId);
			}

			// A single save per subject covers every value set above.
			if (persistData) {
				SubjectDataEntryManager.UpdateSubjectVariableData(_userId, projectId, subjectId, subjectsAreScreened, CollectionUtils.EmptyIntList, dataSet);
			}
		}


		/// <summary>
		/// Runs only when the project lets subjects log in and the row has a user column filled.
		/// Values are compared with the subject's user, or with a new user when it has none; that
		/// new user is attached to the subject only when persisting.
		/// </summary>
		private void AddUserInformation(bool persistData, Subject subject, DataRow subjectRow, ImportActionPlan actionPlan) {

			if (_importMappings.ProjectValue.AllowSubjectsToLogin && HasAnyUserData(subjectRow)) {
				_subjectsWithUserData.Add(subject.SubjectId);

				var isNewUser = false;
				var user = subject.User;
				if (user == null) {
					isNewUser = true;
					user = new User(_userId, _customerId, UserType.SUBJECT);
					if (persistData) {
						subject.User = user;
					}
				}

				// Every user field change counts under "#S", except the notification flag, which
				// counts under "#PS".
				var subjectVariableStatistics = actionPlan.GetVariableImportStatistics("#S");
				bool updateUserData = false;

				var userName = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.UserName, subjectRow);
				var password = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.Password, subjectRow);
				var email = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.Email, subjectRow);

				ValueUpdateResult result;
				// A null column leaves the login name as it is rather than clearing it; password
				// and email work the same way.
				if (userName != null) {
					result = SubjectImportUtils.CompareValues(user.LoginName, userName);
					if (result.DidValueChange) {
						updateUserData = true;
						if (persistData) {
							user.LoginName = userName;
						}

						SubjectImportUtils.UpdateStatisticFromResult(subjectVariableStatistics, result);
					}
				}

				// always set password if there is one passed so that it gets encrypted no matter what
				if (password != null) {
					// When persisting, the password is hashed into the user and OriginalPassword
					// is compared with the new Password. The dry run hashes into a local value
					// instead, so the user's stored password is not touched.
					if (persistData) {
						user.SetAndHashPassword(password);
						result = SubjectImportUtils.CompareValues(user.OriginalPassword, user.Password);
					}
					else {
						var hashedPassword = EncryptionUtils.HashPassword(password);
						result = SubjectImportUtils.CompareValues(user.OriginalPassword, hashedPassword);
					}

					if (result.DidValueChange) {
						updateUserData = true;
						SubjectImportUtils.UpdateStatisticFromResult(subjectVariableStatistics, result);
					}
				}

				if (email != null) {
					result = SubjectImportUtils.CompareValues(user.Email, email);
					if (result.DidValueChange) {
						updateUserData = true;
						if (persistData) {
							user.Email = email;
						}

						SubjectImportUtils.UpdateStatisticFromResult(subjectVariableStatistics, result);
					}
				}

				// The column is checked first, so the yes/no value is read only from a filled
				// cell.
				if (!SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.IsUserActive, subjectRow)) {
					var isUserActive = SubjectImportUtils.GetYesNoValue(SubjectImportSystemColumn.IsUserActive, subjectRow).Value;
					if (isUserActive != user.IsActive) {
						updateUserData = true;
						user.IsActive = isUserActive;
						subjectVariableStatistics.Updated++;
					}
				}

				if (!SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.ReceiveNotifications, subjectRow)) {
					var projectId = _importMappings.ProjectRoles.ProjectId;
					var isReceivingNotification = SubjectImportUtils.GetYesNoValue(SubjectImportSystemColumn.ReceiveNotifications, subjectRow).Value;
					// The notification choice is kept per project, so it is read and set for the
					// mapped project. A change counts as added for a new user and as updated
					// otherwise.
					if (user.ShouldSendNotifications(projectId) != isReceivingNotification) {
						updateUserData = true;
						if (persistData) {
							user.SetSendNotifications(projectId, isReceivingNotification);
						}

						var projectSubjectVariableStatistics = actionPlan.GetVariableImportStatistics("#PS");
						// check to see if they already exist in the db

						if (isNewUser) {
							projectSubjectVariableStatistics.Added++;
						}
						else {
							projectSubjectVariableStatistics.Updated++;
						}
					}
				}

				// Saves through the subject, and only when some user field differed.
				if (persistData) {
					if (updateUserData) {
						SubjectManager.UpdateData(subject);
					}
				}
			}
		}

		/// <summary>
		/// Reuses the cached subject for the row's reference id, or builds and caches a new one
		/// with an enrollment for the mapped project, so later rows with the same reference id get
		/// the same object. A subject whose id is not one of a persisted entity counts as new and
		/// is always saved.
		/// </summary>
		private Subject CreateSubjectOrUpdateSubjectSystemData(bool persistData, DataRow subjectRow, ImportActionPlan actionPlan) {
			var referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);

			bool shouldUpdateSubjectData = false;
			bool isNewSubject = false;
			var subjectStatistics = actionPlan.GetVariableImportStatistics("#S");

			Subject subject = actionPlan.Cache.GetSubjectFromReferenceId(referenceId);
			if (subject == null) {
				subject = new Subject(_customerId, _userId);
				subject.Enrollment = new Enrollment(_userId, subject.SubjectId, _importMappings.ProjectRoles, _importMappings.ProjectValue);
				subject.ReferenceId = referenceId;
				actionPlan.Cache.ReferenceIdToSubjectDictionary[referenceId] = subject;
			}

			if (!EntityIdManager.IsIdForPersistedEntity(subject.SubjectId)) {
				shouldUpdateSubjectData = true;
				isNewSubject = true;
				subjectStatistics.Added++;
			}

			// First, middle and last name follow the same pattern. A null column keeps the current
			// value, and every change is counted. A change reason is stored only when all three
			// hold: data is persisted, the comparison asks for a reason, and the project uses
			// change reasons.
			if (!IsFirstNameNull(subjectRow)) {
				var firstName = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.FirstName, subjectRow);
				var result = SubjectImportUtils.CompareValues(subject.FirstName, firstName);
				if (result.DidValueChange) {
					shouldUpdateSubjectData = true;
					if (persistData) {
						subject.FirstName = firstName;
						if (result.RequiresChangeReason && _importMappings.ProjectValue.UseChangeReason) {
							subject.FirstNameChangeReason = _changeReason;
						}
					}

					SubjectImportUtils.UpdateStatisticFromResult(subjectStatistics, result);
				}
			}

			if (!IsMiddleInitialNull(subjectRow)) {
				var middleInitial = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.MiddleInitial, subjectRow);
				var result = SubjectImportUtils.CompareValues(subject.MiddleInitial, middleInitial);
				if (result.DidValueChange) {
					shouldUpdateSubjectData = true;
					if (persistData) {
						subject.MiddleInitial = middleInitial;
						if (result.RequiresChangeReason && _importMappings.ProjectValue.UseChangeReason) {
							subject.MiddleInitialChangeReason = _changeReason;
						}
					}

					SubjectImportUtils.UpdateStatisticFromResult(subjectStatistics, result);
				}
			}

			if (!IsLastNameNull(subjectRow)) {
				var lastName = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.LastName, subjectRow);
				var result = SubjectImportUtils.CompareValues(subject.LastName, lastName);
				if (result.DidValueChange) {
					shouldUpdateSubjectData = true;
					if (persistData) {
						subject.LastName = lastName;
						if (result.RequiresChangeReason && _importMappings.ProjectValue.UseChangeReason) {
							subject.LastNameChangeReason = _changeReason;
						}
					}

					SubjectImportUtils.UpdateStatisticFromResult(subjectStatistics, result);
				}
			}

			if (persistData) {
				if (shouldUpdateSubjectData) {
					SubjectManager.UpdateData(subject);
				}
			}

			// The enrollment was built with the subject's id before saving. After UpdateData the
			// project subject is given the id the subject now holds.
			if (isNewSubject) {
				_subjectsCreated.Add(subject.SubjectId);
				if (persistData) {
					subject.Enrollment.ProjectSubject.SubjectId = subject.SubjectId;
				}
			}

			// The reference id to subject id map is refreshed for every row, new or existing.
			actionPlan.Cache.ReferenceIdToSubjectIdDictionary[referenceId] = subject.SubjectId;

			if (isNewSubject) {
				actionPlan.AddToEncountersAdded("#S", referenceId);
			}
			else {
				actionPlan.AddToEncountersModified("#S", referenceId);
			}

			return subject;
		}

		/// <summary>
		/// Both updates run before a single save of the project subject row, so one save covers a
		/// site change, an id change or both.
		/// </summary>
		private void UpdateProjectSubjectData(bool persistData, Subject subject, DataRow subjectRow, ImportActionPlan actionPlan) {
			var siteUpdated = UpdateSiteId(persistData, subject, subjectRow, actionPlan);
			var projectSpecificIdUpdated = UpdateProjectSpecificId(persistData, subject, subjectRow, actionPlan);
			if (persistData) {
				if (siteUpdated || projectSpecificIdUpdated) {
					ProjectSubjectManager.UpdateData(subject.Enrollment.ProjectSubject.DataSet.ProjectSubject[0]);
				}
			}
		}

		/// <summary>
		/// A blank value never clears the stored id. Ids that differ only in case, such as "ab1"
		/// and "AB1", count as unchanged.
		/// </summary>
		private bool UpdateProjectSpecificId(bool persistData, Subject subject, DataRow subjectRow, ImportActionPlan actionPlan) {
			if (_importMappings.ProjectValue.UseProjectSpecificId) {
				var newProjectSpecificId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ProjectSpecificId, subjectRow);
				if (string.IsNullOrEmpty(newProjectSpecificId)) {
					return false;
				}

				var currentProjectSpecificId = subject.Enrollment.ProjectSubject.ProjectSpecificId;

				if (!StringUtils.IsEqualIgnoreCase(currentProjectSpecificId, newProjectSpecificId)) {
					if (persistData) {
						subject.Enrollment.ProjectSubject.ProjectSpecificId = newProjectSpecificId;

						if (_importMappings.ProjectValue.UseChangeReason) {
							subject.Enrollment.ProjectSubject.ProjectSpecificIdChangeReason = _changeReason;
						}
					}

					// Counted whether or not data is persisted.
					actionPlan.GetVariableImportStatistics("#PS").Updated++;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A blank or unmapped site code returns false here without adding an error.
		/// </summary>
		private bool UpdateSiteId(bool persistData, Subject subject, DataRow subjectRow, ImportActionPlan actionPlan) {
			var siteCode = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.SiteCode, subjectRow);
			if (string.IsNullOrEmpty(siteCode)) {
				return false;
			}

			var newSiteId = _importMappings.GetSiteId(siteCode);
			if (newSiteId == int.MinValue) {
				return false;
			}

			var currentSiteId = subject.Enrollment.ProjectSubject.SiteId;
			if (newSiteId != currentSiteId) {
				if (persistData) {
					subject.Enrollment.ProjectSubject.SetSiteId(newSiteId, _importMappings.ProjectRoles);

					if (_importMappings.ProjectValue.UseChangeReason) {
						subject.Enrollment.ProjectSubject.SiteIdChangeReason = _changeReason;
					}
				}

				actionPlan.GetVariableImportStatistics("#PS").Updated++;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns whether the row may go on to user and variable data. Subjects in one of five
		/// in-project statuses get their site and project-specific id updated. PENDING2 or NULL
		/// leads to enrollment, and any other status is an error.
		/// </summary>
		private bool AddSubjectToProjectIfNotInProject(bool persistData, Subject subject, DataRow subjectRow, ImportActionPlan actionPlan) {
			var enrollmentStatus = actionPlan.Cache.GetEnrollmentStatus(subject.ReferenceId);

			if (enrollmentStatus == EnrollmentStatus.ENROLLED || enrollmentStatus == EnrollmentStatus.SCREENED
				|| enrollmentStatus == EnrollmentStatus.RANDOMIZED || enrollmentStatus == EnrollmentStatus.WITHDRAWN
				|| enrollmentStatus == EnrollmentStatus.COMPLETED) {
				actionPlan.AddToEncountersModified("#PS", subject.ReferenceId);
				UpdateProjectSubjectData(persistData, subject, subjectRow, actionPlan);
				return true;
			}

			// if the enrollment status is pending2 or NULL (which means no entry in the database) then need to update and add else error

			if (enrollmentStatus != EnrollmentStatus.PENDING2 && enrollmentStatus != EnrollmentStatus.NULL) {
				actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidSubjectStatus", SheetName, subject.ReferenceId, enrollmentStatus.ToString()));
				return false;
			}
			actionPlan.AddToEncountersAdded("#PS", subject.ReferenceId);

			// Passing false for isSubjectInProject makes a blank site code an error for every new
			// enrollment, whatever TreatBlankAsDelete says.
			var siteId = ValidateAndGetSiteId(subject.ReferenceId, subjectRow, false, _options.TreatBlankAsDelete, _importMappings, actionPlan);
			if (siteId == int.MinValue) {
				return false;
			}

			// Screening or enrolling is chosen by the project's AreSubjectsScreened setting, and
			// happens only when persisting.
			if (persistData) {
				// we don't set the project specific id until it's persisted for performance
				if (_importMappings.ProjectValue.AreSubjectsScreened) {
					subject.Enrollment.Screen();
				}
				else {
					subject.Enrollment.Enroll();
				}
			}

			var ps4MisingDataParameters = new object[] { SheetName, SubjectImportSystemColumn.ProjectSpecificId.FullName, subject.ReferenceId };
			var variableStatistics = actionPlan.GetVariableImportStatistics("#PS");
			// When project-specific ids are used, Added rises twice for one enrollment: once for
			// the id here and once for the site below. Otherwise it rises once.
			if (_importMappings.ProjectValue.UseProjectSpecificId) {
				if (IsProjectSpecificIdNull(subjectRow)) {
					actionPlan.AddError(new ValidationMessage("SubjectImport.MissingData", ps4MisingDataParameters));
					return false;
				}
				variableStatistics.Added++;
				if (persistData) {
					var projectSpecificId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ProjectSpecificId, subjectRow);
					subject.Enrollment.ProjectSubject.ProjectSpecificId = projectSpecificId;
					// set the given subject id
					subject.Enrollment.ProjectSubject.SubjectId = subject.SubjectId;
				}
			}

			variableStatistics.Added++;
			if (persistData) {
				subject.Enrollment.ProjectSubject.SetSiteId(siteId, _importMappings.ProjectRoles);
				ProjectSubjectManager.UpdateData(subject.Enrollment.ProjectSubject.DataSet.ProjectSubject[0]);
			}

			// Recorded even when not persisting; the next Import clears it.
			_subjectsEnrolled.Add(subject.SubjectId);
			return true;
		}

		/// <summary>
		/// Each of these helpers asks SubjectImportUtils.IsColumnNull about one system column. The
		/// internal ones can also be used by other classes in the assembly.
		/// </summary>
		private static bool IsFirstNameNull(DataRow subjectRow) {
			return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.FirstName, subjectRow);
		}

		private static bool IsMiddleInitialNull(DataRow subjectRow) {
			return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.MiddleInitial, subjectRow);
		}

		private static bool IsLastNameNull(DataRow subjectRow) {
			return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.LastName, subjectRow);
		}

		internal static bool IsProjectSpecificIdNull(DataRow subjectRow) {
			return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.ProjectSpecificId, subjectRow);
		}

		internal static bool IsSiteCodeNull(DataRow subjectRow) {
			return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.SiteCode, subjectRow);
		}

		internal static bool IsUserNameNull(DataRow subjectRow) {
			return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.UserName, subjectRow);
		}

		internal static bool IsPasswordNull(DataRow subjectRow) {
			return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.Password, subjectRow);
		}

		internal static bool IsEmailNull(DataRow subjectRow) {
			return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.Email, subjectRow);
		}

		private static bool IsUserActiveNull(DataRow subjectRow) {
			return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.IsUserActive, subjectRow);
		}

		private static bool IsReceiveNotificationsNull(DataRow subjectRow) {
			return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.ReceiveNotifications, subjectRow);
		}

		#endregion
	}
}
