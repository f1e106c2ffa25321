/*
 * Checks the rows of the Subject sheet of an imported data set and records problems as errors on
 * the shared ImportActionPlan. ValidateData walks each row through ValidateSubjectDataRow, which
 * runs checks for duplicates, existence, project specific id, site, login data, dates, lengths and
 * variable values. It also counts rows whose subject is not yet in the project. After all rows,
 * that count feeds the license check. Only when detailed validation is on and no error was logged
 * does the importer load the data. Reference ids, project specific ids and usernames seen so far
 * are kept to catch repeats within the sheet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
    public sealed class SubjectDataImportValidator
    {
        #region Constants
        /// <summary>
        /// Name of the DataSet table that is read, and also passed into messages so that errors
        /// name this sheet.
        /// </summary>
        private const string SheetName = "Subject";
        #endregion


        #region Members
        /// <summary>
        /// Used only in the password rule check.
        /// </summary>
        private readonly int _customerId;

        private readonly DataSet _data;
        /// <summary>
        /// Project specific ids seen so far, compared ignoring case, so "A1" and "a1" count as one
        /// id. ValidateData does not clear this set, so it spans every call on one instance.
        /// </summary>
        private readonly HashSet<string> _projectSpecificIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly SubjectDataImportMappings _importMappings;

        private readonly SubjectDataImportOptions _options;
        /// <summary>
        /// Rows whose subject is not yet in the project. It is reset at the start of ValidateData
        /// and added to the current subject count in the license check.
        /// </summary>
        private int _subjectsToBeAddedToProjectCount;

        /// <summary>
        /// Usernames seen so far, compared ignoring case. Like the project specific id set, it is
        /// not cleared between calls.
        /// </summary>
        private readonly HashSet<string> _userNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        #endregion


        #region Constructor(s)
        public SubjectDataImportValidator(int customerId, DataSet data, SubjectDataImportMappings importMappings, SubjectDataImportOptions options)
        {
            _customerId = customerId;
            _data = data;
            _importMappings = importMappings;
            _options = options;
        }
        #endregion


        #region Methods
        /// <summary>
        /// Does nothing when the mappings report no Subject sheet. The row checks must finish
        /// before ValidateProjectLicense, because that check reads the count they build.
        /// </summary>
        internal void ValidateData(SubjectDataImporter importer, ImportActionPlan actionPlan)
        {
            if (!_importMappings.HaveSubjectSheet)
            {
                return;
            }

            _subjectsToBeAddedToProjectCount = 0;
            var subjectTable = _data.Tables[SheetName];
            foreach (DataRow subjectRow in subjectTable.Rows)
            {
                ValidateSubjectDataRow(subjectRow, actionPlan);
            }

            ValidateProjectLicense(actionPlan);

            // Any error from the row checks or the license check skips the detailed load.
            if (_options.PerformDetailedValidation && actionPlan.Errors.Count == 0)
            {
                CaptureDetailedStatistics(importer, actionPlan);
            }
        }


        /// <summary>
        /// Reuses the importer's load path with prepareForDelete set to false and passes the same
        /// action plan.
        /// </summary>
        private static void CaptureDetailedStatistics(SubjectDataImporter importer, ImportActionPlan actionPlan)
        {
            importer.LoadSubjectData(false/*prepareForDelete*/, actionPlan);
        }


        /// <summary>
        /// Int32.MinValue marks a subject without a user, or no subject at all. ValidateUsername
        /// tests for this value, and ValidatePassword passes it to the password rules.
        /// </summary>
        private static int GetUserIdFromSubject(Subject subject)
        {
            return subject == null || subject.User == null ? Int32.MinValue : subject.User.UserId;
        }


        /// <summary>
        /// Runs only when the project has a license. Example: 3 new rows plus 48 subjects already
        /// in the project give 51, which exceeds a limit of 50 and logs one error. 2 new rows give
        /// exactly 50 and pass.
        /// </summary>
        private void ValidateProjectLicense(ImportActionPlan actionPlan)
        {
            var projectValue = _importMappings.ProjectValue;
            if (projectValue.CymeVikLicense != null)
            {
                int numberOfSubjects = ProjectManager.GetNumberOfSubjects(projectValue.ProjectId, false);
                int projectedNumberOfSubjects = _subjectsToBeAddedToProjectCount + numberOfSubjects;
                if (projectedNumberOfSubjects > projectValue.CymeVikLicense.NumberOfSubjects)
                {
                    var validationMessage = new ValidationMessage("SubjectImport.SubjectCountExceedsLicense", _subjectsToBeAddedToProjectCount, numberOfSubjects, (_subjectsToBeAddedToProjectCount + numberOfSubjects), projectValue.CymeVikLicense.NumberOfSubjects);
                    actionPlan.AddError(validationMessage);
                }
            }
        }


        private void ValidateProjectSpecificId(string referenceId, DataRow subjectRow, bool isSubjectInProject, ImportActionPlan actionPlan)
        {
            var projectValue = _importMappings.ProjectValue;
            if (!projectValue.UseProjectSpecificId)
            {
                return;
            }

            // If column is missing on a sheet where the subject already exists we are performing an update and nothing more needs to be done
            if (isSubjectInProject && !SubjectImportUtils.DoesColumnExist(SubjectImportSystemColumn.ProjectSpecificId, subjectRow))
            {
                return;
            }

            // A blank id fails for a subject new to the project. It also fails for every subject
            // when blanks mean delete. Otherwise, an existing subject with a blank cell passes
            // without error.
            if (SubjectDataImporter.IsProjectSpecificIdNull(subjectRow))
            {
                if (!isSubjectInProject || _options.TreatBlankAsDelete)
                {
                    var validationMessage = new ValidationMessage("SubjectImport.MissingData", SheetName, SubjectImportSystemColumn.ProjectSpecificId.FullName, referenceId);
                    actionPlan.AddError(validationMessage);
                }
                return;
            }

            var projectSpecificId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ProjectSpecificId, subjectRow);
            // A second row with the same id, ignoring case, fails. The first time an id is seen it
            // is recorded and then checked against the ids already stored.
            if (_projectSpecificIds.Contains(projectSpecificId))
            {
                var validationMessage = new ValidationMessage("SubjectImport.MultipleSubjectsWithProjectSpecificId", projectSpecificId, referenceId, SheetName);
                actionPlan.AddError(validationMessage);
            }
            else
            {
                _projectSpecificIds.Add(projectSpecificId);

                // Example: the cache maps id P7 to subject R1. A row for R2 with P7 fails as in
                // use, while a row for R1 (or r1) with P7 passes.
                string existingReferenceId = actionPlan.Cache.GetReferenceIdFromProjectSpecificId(projectSpecificId);
                if (existingReferenceId != null && !StringUtils.IsEqualIgnoreCase(existingReferenceId, referenceId))
                {
                    var validationMessage = new ValidationMessage("SubjectImport.ProjectSpecificIdInUse", projectSpecificId, referenceId);
                    actionPlan.AddError(validationMessage);
                }
                else if (isSubjectInProject && !projectValue.IsProjectSpecificIdEditAllowed && existingReferenceId == null)
                {
                    var validationMessage = new ValidationMessage("SubjectImport.ProjectSpecificIdCannotBeChanged", referenceId);
                    actionPlan.AddError(validationMessage);
                }
            }
        }


        /// <summary>
        /// Logs an error and returns false only when the subject already exists and existing
        /// subjects are not allowed. The caller then stops checking that row.
        /// </summary>
        private static bool ValidateSubjectCanBeInSystem(string referenceId, bool doesSubjectExist, bool allowSubjectsToExist, ImportActionPlan actionPlan)
        {
            if (!allowSubjectsToExist & doesSubjectExist)
            {
                var validationMessage = new ValidationMessage("SubjectImport.SubjectAlreadyInSystem", referenceId);
                actionPlan.AddError(validationMessage);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Limits per column: 80 for reference id, names and project specific id; 1 for middle
        /// initial; 55 for username; 80 for password; 255 for email; 3 for each yes/no login flag.
        /// </summary>
        private static void ValidateSubjectSystemVariablesLength(DataRow subjectRow, string referenceId, ImportActionPlan actionPlan)
        {
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.ReferenceId, 80, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.FirstName, 80, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.MiddleInitial, 1, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.LastName, 80, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.ProjectSpecificId, 80, referenceId, actionPlan);

            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.Username, 55, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.Password, 80, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.Email, 255, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.IsUserActive, 3, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.ReceiveNotifications, 3, referenceId, actionPlan);
        }


        /// <summary>
        /// Existence means the cache returns a subject for the reference id. It says nothing about
        /// project membership, which is checked separately.
        /// </summary>
        private static bool DoesSubjectExistInSystem(string referenceId, SubjectDataImportCache cache)
        {
            var subject = cache.GetSubjectFromReferenceId(referenceId);
            return subject != null;
        }


        /// <summary>
        /// A new subject fails in a project that uses randomization but does not screen subjects.
        /// </summary>
        private void ValidateSubjectDoesNotNeedToBeRandomized(string referenceId, ImportActionPlan actionPlan)
        {
            if (_importMappings.ProjectValue.UseRandomization && !_importMappings.ProjectValue.AreSubjectsScreened)
            {
                var validationMessage = new ValidationMessage("SubjectImport.EnrollInRandomizedStudy", referenceId);
                actionPlan.AddError(validationMessage);
            }
        }


        /// <summary>
        /// A blank flag fails only when the subject has no stored login. A filled cell fails when
        /// GetYesNoValue cannot read it as yes or no.
        /// </summary>
        private static void ValidateLoginBooleanColumn(SubjectImportSystemColumn column, DataRow subjectRow, string referenceId, bool subjectLoginInfoInSystem, ImportActionPlan actionPlan)
        {
            if (SubjectImportUtils.IsColumnNull(column, subjectRow))
            {
                if (!subjectLoginInfoInSystem)
                {
                    var validationMessage = new ValidationMessage("SubjectImport.LoginBooleanMissing", SheetName, referenceId, column.FullName);
                    actionPlan.AddError(validationMessage);
                }
            }
            else
            {
                bool? value = SubjectImportUtils.GetYesNoValue(column, subjectRow);
                if (!value.HasValue)
                {
                    var validationMessage = new ValidationMessage("SubjectImport.LoginBooleanInvalid", SheetName, referenceId, column.FullName);
                    actionPlan.AddError(validationMessage);
                }
            }
        }


        private void ValidateEmail(string referenceId, Subject subject, DataRow subjectRow, bool subjectLoginInfoInSystem, ImportActionPlan actionPlan)
        {
            // Whether a blank email is allowed depends only on SetEmailAsVerified.
            if (SubjectDataImporter.IsEmailNull(subjectRow))
            {
                ValidateItIsOkayForImportToNotHaveEmail(referenceId, actionPlan);
            }
            else
            {
                var value = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.Email, subjectRow);
                bool matched = System.Text.RegularExpressions.Regex.IsMatch(value, @"^[ ]*[a-zA-Z0-9._%+-]+@[a-zA-Z0-9._%-]+\.[a-zA-Z]{2,}[ ]*$");

                if (!matched)
                {
                    var validationMessage = new ValidationMessage("SubjectImport.InvalidFormat", SheetName, SubjectImportSystemColumn.Email.FullName, referenceId, value);
                    actionPlan.AddError(validationMessage);
                }
            }
        }


        /// <summary>
        /// Rows without a reference id are reported by DoesRowHaveReferenceId and skipped. The
        /// duplicate check must run first, because the id is added to the cache set only when it is
        /// new. A failed existence check stops every later check for the row.
        /// </summary>
        private void ValidateSubjectDataRow(DataRow subjectRow, ImportActionPlan actionPlan)
        {
            if (!SubjectImportUtils.DoesRowHaveReferenceId(subjectRow, SheetName, actionPlan))
            {
                return;
            }

            var cache = actionPlan.Cache;

            var referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);

            // A repeated reference id logs one error per extra row and skips every other check for
            // that row.
            if (cache.ReferenceIdsOnSubjectSheet.Contains(referenceId))
            {
                var validationMessage = new ValidationMessage("SubjectImport.MultipleSubjectsWithReferenceId", referenceId, SheetName);
                actionPlan.AddError(validationMessage);
            }
            else
            {
                cache.ReferenceIdsOnSubjectSheet.Add(referenceId);

                bool doesSubjectExist = DoesSubjectExistInSystem(referenceId, cache);

                if (!ValidateSubjectCanBeInSystem(referenceId, doesSubjectExist, _options.AllowSubjectsToExist, actionPlan))
                {
                    return;
                }

                // Only an existing subject can already be in the project, so a new subject is
                // always counted toward the license and checked for randomization.
                bool isSubjectInProject = doesSubjectExist && cache.IsSubjectInProject(referenceId);

                if (!isSubjectInProject)
                {
                    ++_subjectsToBeAddedToProjectCount;

                    // Just taking a stab at whether or not the subject will be considered enrolled. If in the future, we add
                    // the ability to mark a subject enrolled then we can get more accurate with this check.
                    ValidateSubjectDoesNotNeedToBeRandomized(referenceId, actionPlan);
                }

                ValidateProjectSpecificId(referenceId, subjectRow, isSubjectInProject, actionPlan);

                SubjectDataImporter.ValidateAndGetSiteId(referenceId, subjectRow, isSubjectInProject, _options.TreatBlankAsDelete, _importMappings, actionPlan);

                // Login data is checked only when the project lets subjects log in and the row
                // carries some user data.
                if (_importMappings.SubjectsCanLogin && SubjectDataImporter.HasAnyUserData(subjectRow))
                {
                    ValidateSubjectsUserInformation(subjectRow, referenceId, doesSubjectExist, actionPlan);
                }

                ValidateEnrollmentAndScreeningDates(referenceId, subjectRow, actionPlan);

                ValidateSubjectSystemVariablesLength(subjectRow, referenceId, actionPlan);

                // The value-check flag passed on is the inverse of TreatBlankAsDelete.
                bool performValueValidation = !_options.TreatBlankAsDelete;
                SubjectImportUtils.ValidateVariableValues(subjectRow, referenceId, SheetName, performValueValidation, _importMappings, actionPlan);

                // Without detailed validation, each row is classed right away. Existence in the
                // system decides add or modify under "#S", and project membership decides it under
                // "#PS". Example: a subject that is in the system but not in the project is marked
                // modified under "#S" and added under "#PS".
                if (!_options.PerformDetailedValidation)
                {
                    // Step 2 validation is the only time we know enough to call something an add/modify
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
        }


        /// <summary>
        /// Only projects that screen subjects are checked. There, an enrollment date fails for a
        /// subject the cache does not show as enrolled.
        /// </summary>
        private void ValidateEnrollmentAndScreeningDates(string referenceId, DataRow subjectRow, ImportActionPlan actionPlan)
        {
            var enrollmentDate = SubjectDataImporter.GetDate(subjectRow, SubjectImportSystemColumn.EnrollmentDate, actionPlan);
            var screeningDate = SubjectDataImporter.GetDate(subjectRow, SubjectImportSystemColumn.ScreeningDate, actionPlan);
            if (_importMappings.ProjectValue.AreSubjectsScreened)
            {
                if (enrollmentDate != null && !actionPlan.Cache.IsSubjectEnrolled(referenceId))
                {
                    var validationMessage = new ValidationMessage("SubjectImport.EnrollmentDateScreeningSubject", referenceId);
                    actionPlan.AddError(validationMessage);
                }
            }
        }


        private void ValidateSubjectsUserInformation(DataRow subjectRow, string referenceId, bool doesSubjectExist, ImportActionPlan actionPlan)
        {
            // First data check - Should have value with permission to edit it.
            if (!SubjectDataImporter.IsSiteCodeNull(subjectRow))
            {
                var siteCode = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.SiteCode, subjectRow);
                // Throw error if the admin doesn't have permission to this subject
                if (!_importMappings.HasSubjectAdminAccessToSite(siteCode))
                {
                    var validationMessage = new ValidationMessage("SubjectImport.NoSubjectAdminAccess", siteCode, referenceId);
                    actionPlan.AddError(validationMessage);
                }
            }

            // The stored subject is read only when it exists. A subject without a stored user is
            // treated like a new login, so blank username, password and flag cells can fail.
            var subject = doesSubjectExist ? actionPlan.Cache.GetSubjectFromReferenceId(referenceId) : null;
            bool subjectLoginInfoInSystem = subject != null && subject.User != null;

            ValidateUsername(referenceId, subject, subjectRow, subjectLoginInfoInSystem, actionPlan);

            ValidatePassword(referenceId, subject, subjectRow, subjectLoginInfoInSystem, actionPlan);

            ValidateEmail(referenceId, subject, subjectRow, subjectLoginInfoInSystem, actionPlan);

            ValidateLoginBooleanColumn(SubjectImportSystemColumn.IsUserActive, subjectRow, referenceId, subjectLoginInfoInSystem, actionPlan);

            ValidateLoginBooleanColumn(SubjectImportSystemColumn.ReceiveNotifications, subjectRow, referenceId, subjectLoginInfoInSystem, actionPlan);
        }


        /// <summary>
        /// A missing email fails only when emails are to be marked verified; otherwise it is
        /// accepted.
        /// </summary>
        private void ValidateItIsOkayForImportToNotHaveEmail(string referenceId, ImportActionPlan actionPlan)
        {
            if (!_options.SetEmailAsVerified)
            {
                return;
            }

            var validationMessage = new ValidationMessage("SubjectImport.EmailMissing", SheetName, SubjectImportSystemColumn.Email.FullName, referenceId);
            actionPlan.AddError(validationMessage);
        }


        /// <summary>
        /// The whole password check is skipped unless emails are to be marked verified.
        /// </summary>
        private void ValidatePassword(string referenceId, Subject subject, DataRow subjectRow, bool subjectLoginInfoInSystem, ImportActionPlan actionPlan)
        {
            if (!_options.SetEmailAsVerified)
            {
                return;
            }

            // With no stored login the current password is empty, so a blank cell always fails in
            // that case.
            var subjectPassword = subjectLoginInfoInSystem ? subject.User.Password : "";
            if (SubjectDataImporter.IsPasswordNull(subjectRow))
            {
                // A blank cell fails when blanks mean delete, or when there is no stored password
                // to keep.
                if (_options.TreatBlankAsDelete || String.IsNullOrEmpty(subjectPassword))
                {
                    var validationMessage = new ValidationMessage("SubjectImport.LoginValueMissing", SheetName, SubjectImportSystemColumn.Password.FullName, referenceId);
                    actionPlan.AddError(validationMessage);
                }

                return;
            }

            var password = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.Password, subjectRow);

            // A value that matches the stored hash is unchanged and skips the rule check.
            if (subjectLoginInfoInSystem && PasswordHash.DoesPasswordMatch(password, subjectPassword))
            {
                return;
            }

            // For a subject with no stored user, userId is Int32.MinValue and the current password
            // is empty when the rules are checked.
            int userId = GetUserIdFromSubject(subject);
            var userServices = ServiceLocator<IUserServices>.Instance;

            // Each rule failure returned by the user services becomes its own error, carrying that
            // failure's message.
            var errors = userServices.VerifyPasswordRulesLegacy(_customerId, userId, password, subjectPassword);
            if (errors.Count > 0)
            {
                foreach (var error in errors)
                {
                    var errorMessage = error.GetErrorMessage();
                    var validationMessage = new ValidationMessage("SubjectImport.InvalidPassword", SheetName, SubjectImportSystemColumn.Password.FullName, referenceId, errorMessage);
                    actionPlan.AddError(validationMessage);
                }
            }
        }


        private void ValidateUsername(string referenceId, Subject subject, DataRow subjectRow, bool subjectLoginInfoInSystem, ImportActionPlan actionPlan)
        {
            if (subjectLoginInfoInSystem && SubjectDataImporter.IsUsernameNull(subjectRow))
            {
                // no need for username information
                return;
            }

            // NOTE:  userId could be int.minvalue at this point if we're in the middle of importing the subject
            int userId = GetUserIdFromSubject(subject);

            // A blank cell fails when blanks mean delete, or when there is no stored user (userId
            // is Int32.MinValue).
            if (SubjectDataImporter.IsUsernameNull(subjectRow))
            {
                if (_options.TreatBlankAsDelete || userId == Int32.MinValue)
                {
                    var validationMessage = new ValidationMessage("SubjectImport.LoginValueMissing", SheetName, SubjectImportSystemColumn.Username.FullName, referenceId);
                    actionPlan.AddError(validationMessage);
                }

                return;
            }

            var username = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.Username, subjectRow);

            // A username repeated within the sheet, ignoring case, fails for every row after the
            // first.
            if (_userNames.Contains(username))
            {
                var validationMessage = new ValidationMessage("SubjectImport.MultipleSubjectsWithUserName", SheetName, username, referenceId);
                actionPlan.AddError(validationMessage);
            }
            else
            {
                _userNames.Add(username);

                // Keeping the subject's own username, compared ignoring case, is not a conflict.
                // Any other name fails if UserManager reports that it already exists.
                if (subject != null && subject.User != null && StringUtils.IsEqualIgnoreCase(username, subject.User.Username))
                {
                    return;
                }

                if (UserManager.DoesUsernameExist(username))
                {
                    var validationMessage = new ValidationMessage("SubjectImport.UserNameInUse", SheetName, username, referenceId);
                    actionPlan.AddError(validationMessage);
                }
            }
        }
        #endregion
    }
}
