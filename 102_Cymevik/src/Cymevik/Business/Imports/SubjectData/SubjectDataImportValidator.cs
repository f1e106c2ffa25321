/*
 * Checks the "Subject" sheet of an import DataSet row by row and records every problem as a
 * ValidationMessage on the ImportActionPlan instead of throwing. ValidateData resets the count of
 * subjects new to the project and runs ValidateSubjectDataRow on each row. It then compares that
 * count with the project license. If detailed validation is requested and no errors exist, it
 * calls the importer's LoadSubjectData. Row checks share the plan's cache (reference ids already
 * seen, subjects already stored) and this instance's case-insensitive sets of project-specific ids
 * and user names. When detailed validation is off, each row records "#S" and "#PS" encounter
 * additions or modifications on the plan instead.
 */
using System;
using System.Data;
using System.Linq;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Validation;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Encryption;
using CymeVik.Core.Value;
using System.Collections.Generic;

namespace CymeVik.Business.Imports.SubjectData
{
    using DataSet = System.Data.DataSet;
    public sealed class SubjectDataImportValidator
    {
        /// <summary>
        /// Used both to find the table in the DataSet and as the sheet name in error messages.
        /// </summary>
        private const string SheetName = "Subject";

        private readonly int _customerId;

        private readonly DataSet _data;

        private readonly SubjectDataImportMappings _importMappings;
        private readonly SubjectDataImportOptions _options;
        /// <summary>
        /// Reset at the start of ValidateData, incremented once per accepted row whose subject is
        /// not yet in the project, and read by ValidateProjectLicense.
        /// </summary>
        private int _subjectsToBeAddedToProjectCount;

        /// <summary>
        /// Current-culture ignore-case comparison, so "ab12" and "AB12" on two rows count as a
        /// duplicate; filled while rows are checked and not cleared by ValidateData.
        /// </summary>
        private readonly HashSet<string> _projectSpecificIds = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);
        private readonly HashSet<string> _userNames = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);

        public SubjectDataImportValidator(int customerId, DataSet data, SubjectDataImportMappings importMappings, SubjectDataImportOptions options)
        {
            _customerId = customerId;
            _data = data;
            _importMappings = importMappings;
            _options = options;
        }

        /// <summary>
        /// Returns with no errors when the mappings report no subject sheet, so the table lookup
        /// below only runs when the sheet is expected.
        /// </summary>
        internal void ValidateData(SubjectDataImporter importer, ImportActionPlan actionPlan)
        {
            if (!_importMappings.HaveSubjectSheet)
            {
                return;
            }

            // Needed because the license check adds this counter to the stored count; a stale
            // value from an earlier call would inflate the total.
            _subjectsToBeAddedToProjectCount = 0;

            DataTable subjectData = _data.Tables[SheetName];

            foreach (DataRow subjectRow in subjectData.Rows)
            {
                ValidateSubjectDataRow(subjectRow, actionPlan);
            }

            // Runs after the loop so the counter covers every row, including rows that later
            // produced other errors.
            ValidateProjectLicense(actionPlan);

            // Statistics are gathered only from data that passed every check above.
            if (_options.PerformDetailedValidation && actionPlan.Errors.Count == 0)
            {
                CaptureDetailedStatistics(importer, actionPlan);
            }
        }

        private static void CaptureDetailedStatistics(SubjectDataImporter importer, ImportActionPlan actionPlan)
        {
            importer.LoadSubjectData(false, actionPlan);
        }

        /// <summary>
        /// int.MinValue marks "no login account"; ValidateUserName tests for it and
        /// ValidatePassword passes it to the password rules.
        /// </summary>
        private static int GetUserIdFromSubject(Subject subject)
        {
            if (subject == null || subject.User == null)
            {
                return int.MinValue;
            }

            return subject.User.UserId;
        }

        /// <summary>
        /// Skipped entirely when the project has no license. Example: a limit of 100 with 95 stored
        /// subjects and 6 new ones gives 101 &gt; 100, so an error lists 6, 95, 101 and 100;
        /// exactly 100 passes.
        /// </summary>
        private void ValidateProjectLicense(ImportActionPlan actionPlan)
        {
            var projectValue = _importMappings.ProjectValue;
            if (projectValue.CymeVikLicense != null)
            {
                int numSubjects = ProjectManager.GetNumberOfSubjects(projectValue.ProjectId, false);
                int totalSubjects = _subjectsToBeAddedToProjectCount + numSubjects;
                if (totalSubjects > projectValue.CymeVikLicense.NumberOfSubjects)
                {
                    var validationMessage = new ValidationMessage("SubjectImport.SubjectCountExceedsLicense",
                                                                  _subjectsToBeAddedToProjectCount,
                                                                  numSubjects,
                                                                  _subjectsToBeAddedToProjectCount + numSubjects,
                                                                  projectValue.CymeVikLicense.NumberOfSubjects);
                    actionPlan.AddError(validationMessage);
                }
            }
        }

        /// <summary>
        /// Only applies when the project uses project-specific ids; later checks run only if
        /// earlier ones pass, and each path adds at most one error.
        /// </summary>
        private void ValidateProjectSpecificId(string referenceId, DataRow subjectRow, bool isSubjectInProject, ImportActionPlan actionPlan)
        {
            var projectValue = _importMappings.ProjectValue;
            if (!projectValue.UseProjectSpecificId)
            {
                return;
            }

            // A subject already in the project whose sheet lacks the column keeps its stored id,
            // so nothing is checked.
            if (isSubjectInProject && !SubjectImportUtils.DoesColumnExist(SubjectImportSystemColumn.ProjectSpecificId, subjectRow))
            {
                return;
            }

            if (SubjectDataImporter.IsProjectSpecificIdNull(subjectRow))
            {
                // A blank id is an error for a subject joining the project, or for one already in
                // it when blank means delete; otherwise blank leaves the stored id alone.
                if (!isSubjectInProject || _options.TreatBlankAsDelete)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.MissingData", SheetName, SubjectImportSystemColumn.ProjectSpecificId.FullName, referenceId));
                }
                return;
            }

            string projectSpecificId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ProjectSpecificId, subjectRow);
            // The first row with an id claims it; later rows with the same id are reported and
            // stop here.
            if (_projectSpecificIds.Contains(projectSpecificId))
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.MultipleSubjectsWithProjectSpecificId", projectSpecificId, referenceId, SheetName));
                return;
            }
            _projectSpecificIds.Add(projectSpecificId);

            string refIdFromDatabase = actionPlan.Cache.GetReferenceIdFromProjectSpecificId(projectSpecificId);
            // The id already belongs to a different reference id in the database, compared
            // ignoring case.
            if (refIdFromDatabase != null && !StringUtils.IsEqualIgnoreCase(refIdFromDatabase, referenceId))
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.ProjectSpecificIdInUse", projectSpecificId, referenceId));
                return;
            }

            // Past the check above, a non-null database match equals this reference id, so null
            // means the id is new for this subject, which counts as a change and is rejected
            // unless editing is allowed.
            if (isSubjectInProject && !projectValue.IsProjectSpecificIdEditAllowed && refIdFromDatabase == null)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.ProjectSpecificIdCannotBeChanged", referenceId));
            }
        }

        /// <summary>
        /// Returns false only when existing subjects are disallowed and this one exists; the caller
        /// then skips every other check for the row.
        /// </summary>
        private static bool ValidateSubjectCanBeInSystem(string referenceId, bool doesSubjectExist, bool allowSubjectsToExist, ImportActionPlan actionPlan)
        {
            if (!allowSubjectsToExist)
            {
                if (doesSubjectExist)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.SubjectAlreadyInSystem", referenceId));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Each column has its own maximum length, from 80 for names and ids down to 1 for the
        /// middle initial; all ten checks run and each can add its own error.
        /// </summary>
        private static void ValidateSubjectSystemVariablesLength(DataRow subjectRow, string referenceId, ImportActionPlan actionPlan)
        {
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.ReferenceId, 80, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.FirstName, 80, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.MiddleInitial, 1, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.LastName, 80, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.ProjectSpecificId, 80, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.UserName, 55, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.Password, 80, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.Email, 255, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.IsUserActive, 3, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.ReceiveNotifications, 3, referenceId, actionPlan);
        }

        private static bool DoesSubjectExistInSystem(string referenceId, SubjectDataImportCache cache)
        {
            Subject existing = cache.GetSubjectFromReferenceId(referenceId);
            return existing != null;
        }

        private void ValidateSubjectDoesNotNeedToBeRandomized(string referenceId, ImportActionPlan actionPlan)
        {
            // A subject joining a project that randomizes without screening cannot be imported.
            if (_importMappings.ProjectValue.UseRandomization && !_importMappings.ProjectValue.AreSubjectsScreened)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.EnrollInRandomizedStudy", referenceId));
            }
        }

        /// <summary>
        /// A blank value is allowed only when the subject already has a login, whose stored setting
        /// then stands; a non-blank value must convert to yes or no, otherwise GetYesNoValue
        /// returns null and the value is reported invalid.
        /// </summary>
        private static void ValidateLoginBooleanColumn(SubjectImportSystemColumn column, DataRow subjectRow, string referenceId, bool subjectLoginInfoInSystem, ImportActionPlan actionPlan)
        {
            if (SubjectImportUtils.IsColumnNull(column, subjectRow))
            {
                if (!subjectLoginInfoInSystem)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.LoginBooleanMissing", SheetName, referenceId, column.FullName));
                }
                return;
            }

            var isUserActive = SubjectImportUtils.GetYesNoValue(column, subjectRow);
            if (!isUserActive.HasValue)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.LoginBooleanInvalid", SheetName, referenceId, column.FullName));
            }
        }

        private void ValidateEmail(string referenceId, Subject subject, DataRow subjectRow, bool subjectLoginInfoInSystem, ImportActionPlan actionPlan)
        {
            if (SubjectDataImporter.IsEmailNull(subjectRow))
            {
                ValidateItIsOkayForImportToNotHaveEmail(referenceId, subject, subjectRow, subjectLoginInfoInSystem, actionPlan);
                return;
            }

            string value = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.Email, subjectRow);
            bool result = System.Text.RegularExpressions.Regex.IsMatch(value, "^[ ]*[a-zA-Z0-9._%+-]+@[a-zA-Z0-9._%-]+\\.[a-zA-Z]{2,}[ ]*$");

            if (!result)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidFormat", SheetName, SubjectImportSystemColumn.Email.FullName, referenceId, value));
            }
        }

        /// <summary>
        /// Each step may add errors without stopping later ones; only a missing or duplicate
        /// reference id, or an existing subject when existing subjects are disallowed, ends the row
        /// early.
        /// </summary>
        private void ValidateSubjectDataRow(DataRow subjectRow, ImportActionPlan actionPlan)
        {
            if (!SubjectImportUtils.DoesRowHaveReferenceId(subjectRow, SheetName, actionPlan))
            {
                return;
            }

            var cache = actionPlan.Cache;

            string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);
            // The seen-id set lives on the plan's cache; a repeated reference id is reported once
            // per extra row and the row is not otherwise validated.
            if (cache.ReferenceIdsOnSubjectSheet.Contains(referenceId))
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.MultipleSubjectsWithReferenceId", referenceId, SheetName));
                return;
            }
            cache.ReferenceIdsOnSubjectSheet.Add(referenceId);

            bool doesSubjectExist = DoesSubjectExistInSystem(referenceId, cache);

            if (!ValidateSubjectCanBeInSystem(referenceId, doesSubjectExist, _options.AllowSubjectsToExist, actionPlan))
            {
                return;
            }

            // Only a subject already in the system can be in the project, so the cache lookup is
            // skipped for new ones.
            bool isSubjectInProject = doesSubjectExist ? cache.IsSubjectInProject(referenceId) : false;
            if (!isSubjectInProject)
            {
                // Counts each row that would add a subject to the project, for the license check
                // run after all rows.
                _subjectsToBeAddedToProjectCount++;
                ValidateSubjectDoesNotNeedToBeRandomized(referenceId, actionPlan);
            }

            ValidateProjectSpecificId(referenceId, subjectRow, isSubjectInProject, actionPlan);
            SubjectDataImporter.ValidateAndGetSiteId(referenceId, subjectRow, isSubjectInProject, _options.TreatBlankAsDelete, _importMappings, actionPlan);
            // Login fields are checked only when the project allows subject logins and the row
            // supplies at least one user value.
            if (_importMappings.ProjectValue.AllowSubjectsToLogin && SubjectDataImporter.HasAnyUserData(subjectRow))
            {
                ValidateSubjectsUserInformation(subjectRow, referenceId, doesSubjectExist, actionPlan);
            }

            ValidateSubjectSystemVariablesLength(subjectRow, referenceId, actionPlan);
            SubjectImportUtils.ValidateVariableValues(subjectRow, referenceId, SheetName, _importMappings, actionPlan);

            // Records the row's planned effect at two levels keyed "#S" and "#PS". Example: a
            // stored subject not yet in the project is modified under "#S" and added under "#PS".
            if (!_options.PerformDetailedValidation)
            {
                if (doesSubjectExist)
                {
                    actionPlan.AddToEncountersModified("#S", referenceId);
                }
                else
                {
                    actionPlan.AddToEncountersAdded("#S", referenceId);
                }
                if (isSubjectInProject)
                {
                    actionPlan.AddToEncountersModified("#PS", referenceId);
                }
                else
                {
                    actionPlan.AddToEncountersAdded("#PS", referenceId);
                }
            }
        }

        private void ValidateSubjectsUserInformation(DataRow subjectRow, string referenceId, bool doesSubjectExist, ImportActionPlan actionPlan)
        {
            // A row with a site code needs subject admin access to that site; a blank site code
            // skips this check.
            if (!SubjectDataImporter.IsSiteCodeNull(subjectRow))
            {
                string siteCode = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.SiteCode, subjectRow);
                if (!_importMappings.HasSubjectAdminAccessToSite(siteCode))
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.NoSubjectAdminAccess", siteCode, referenceId));
                }
            }

            Subject subject = doesSubjectExist ? actionPlan.Cache.GetSubjectFromReferenceId(referenceId) : null;
            // True only when the row matches a stored subject that already has a user account;
            // blanks in login columns are then treated as "keep".
            bool subjectLoginInfoInSystem = subject != null && subject.User != null;

            ValidateUserName(referenceId, subject, subjectRow, subjectLoginInfoInSystem, actionPlan);
            ValidatePassword(referenceId, subject, subjectRow, subjectLoginInfoInSystem, actionPlan);
            ValidateEmail(referenceId, subject, subjectRow, subjectLoginInfoInSystem, actionPlan);
            ValidateLoginBooleanColumn(SubjectImportSystemColumn.IsUserActive, subjectRow, referenceId, subjectLoginInfoInSystem, actionPlan);
            ValidateLoginBooleanColumn(SubjectImportSystemColumn.ReceiveNotifications, subjectRow, referenceId, subjectLoginInfoInSystem, actionPlan);
        }

        /// <summary>
        /// A blank email is an error only if the subject would need one for notifications. Trace:
        /// an email on file with blank not meaning delete is fine; an import "no" is fine; a blank
        /// notifications column while notifications are currently off is fine. Anything else, such
        /// as a new subject with "yes" or an unconvertible value, is reported.
        /// </summary>
        private void ValidateItIsOkayForImportToNotHaveEmail(string referenceId, Subject subject, DataRow subjectRow, bool subjectLoginInfoInSystem, ImportActionPlan actionPlan)
        {
            bool emailInSystem = subjectLoginInfoInSystem && !string.IsNullOrEmpty(subject.User.Email);
            if (emailInSystem && !_options.TreatBlankAsDelete)
            {
                return;
            }

            bool receiveNotificationsNull = SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.ReceiveNotifications, subjectRow);
            bool? importReceiveNotifications = !receiveNotificationsNull ? SubjectImportUtils.GetYesNoValue(SubjectImportSystemColumn.ReceiveNotifications, subjectRow) : null;
            bool? notificationSetting = importReceiveNotifications;
            if (notificationSetting.HasValue && !notificationSetting.Value)
            {
                return;
            }

            // Current state counts only for an existing login and is looked up for this project's
            // id.
            bool receiveNotificationsCurrently = subjectLoginInfoInSystem && subject.User.ShouldSendNotifications(_importMappings.ProjectRoles.ProjectId);
            if (receiveNotificationsNull && !receiveNotificationsCurrently)
            {
                return;
            }
            actionPlan.AddError(new ValidationMessage("SubjectImport.EmailMissing", SheetName, SubjectImportSystemColumn.Email.FullName, referenceId));
        }

        private void ValidatePassword(string referenceId, Subject subject, DataRow subjectRow, bool subjectLoginInfoInSystem, ImportActionPlan actionPlan)
        {
            // A blank password is an error for a subject without a login, or when blank means
            // delete; otherwise the stored password is kept.
            if (SubjectDataImporter.IsPasswordNull(subjectRow))
            {
                if (_options.TreatBlankAsDelete || !subjectLoginInfoInSystem)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.LoginValueMissing", SheetName, SubjectImportSystemColumn.Password.FullName, referenceId));
                }
                return;
            }

            string password = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.Password, subjectRow);
            // Stays empty for a subject with no login, so the rule check has no previous password
            // to compare against.
            string existingPassword = "";
            if (subjectLoginInfoInSystem)
            {
                existingPassword = subject.User.Password;
                // If the hash of the imported password equals the stored value, the password is
                // unchanged and the rules are not checked again.
                var encrypted = EncryptionUtils.HashPassword(password);
                if (existingPassword == encrypted)
                {
                    return;
                }
            }

            int userId = GetUserIdFromSubject(subject);
            // A null result means the password passes; otherwise the rule's own localized message
            // is placed inside the import error.
            ValidationMessage validationResult = UserManager.VerifyPasswordRules(_customerId, userId, password, existingPassword);
            if (validationResult != null)
            {
                string failedPasswordReason = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ValidationMessage, validationResult.ResourceKey, validationResult.Parameters);
                actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidPassword", SheetName, SubjectImportSystemColumn.Password.FullName, referenceId, failedPasswordReason));
            }
        }

        private void ValidateUserName(string referenceId, Subject subject, DataRow subjectRow, bool subjectLoginInfoInSystem, ImportActionPlan actionPlan)
        {
            // For an existing login a blank user name means keep the current one, so there is
            // nothing to check.
            if (subjectLoginInfoInSystem)
            {
                if (SubjectDataImporter.IsUserNameNull(subjectRow))
                {
                    return;
                }
            }

            int userId = GetUserIdFromSubject(subject);

            // A blank name reaching here belongs to a subject with no login, so its id is
            // int.MinValue and it is reported.
            if (SubjectDataImporter.IsUserNameNull(subjectRow))
            {
                if (_options.TreatBlankAsDelete || userId == int.MinValue)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.LoginValueMissing", SheetName, SubjectImportSystemColumn.UserName.FullName, referenceId));
                }
                return;
            }

            string userName = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.UserName, subjectRow);
            // Names are compared ignoring case; the first row keeps the name and later rows are
            // reported.
            if (_userNames.Contains(userName))
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.MultipleSubjectsWithUserName", SheetName, userName, referenceId));
                return;
            }
            _userNames.Add(userName);

            // Keeping the subject's current login name needs no database lookup, since that name
            // would otherwise be found as already existing.
            if (subject != null && subject.User != null && StringUtils.IsEqualIgnoreCase(userName, subject.User.LoginName))
            {
                return;
            }

            // Any other name already used as a login name is rejected.
            if (UserManager.DoesLoginNameExist(userName))
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.UserNameInUse", SheetName, userName, referenceId));
            }
        }
    }
}
