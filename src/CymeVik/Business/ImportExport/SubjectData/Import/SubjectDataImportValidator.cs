/*
 * Checks each row of the "Subject" table in an import DataSet and records every problem on an
 * ImportActionPlan instead of throwing. ValidateData sends each row through
 * ValidateSubjectDataRow, which checks the reference id, the subject's existence and project
 * membership, the project-specific id, the site, login data, dates, lengths and variable values.
 * While doing so it counts the rows that will add a subject to the project. After all rows, that
 * count feeds the license limit check, and only an error-free run then hands off to the importer
 * for detailed statistics. Project-specific ids and usernames seen so far are kept in instance
 * sets, so duplicate checks span the whole sheet.
 */
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.MedicationsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Core.Value;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
    using DataSet = System.Data.DataSet;
    public sealed class SubjectDataImportValidator
    {
        /// <summary>
        /// This is both the DataSet table name read for rows and the sheet name placed in error
        /// messages.
        /// </summary>
        private const string SheetName = "Subject";
        private readonly int _customerId;
        /// <summary>
        /// Project-specific ids already seen on the sheet, compared case-insensitively, so "AB1"
        /// and "ab1" collide.
        /// </summary>
        private readonly HashSet<string> _projectSpecificIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly DataSet _data;

        private readonly SubjectDataImportMappings _importMappings;
        private readonly SubjectDataImportOptions _options;
        /// <summary>
        /// Usernames already seen on the sheet, compared case-insensitively, used to reject a
        /// second row with the same login name.
        /// </summary>
        private readonly HashSet<string> _userNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The number of rows whose subject is not yet in the project. It is reset at the start of
        /// ValidateData and added to the project's current subject count for the license check.
        /// </summary>
        private int _subjectsToBeAddedToProjectCount;

        public SubjectDataImportValidator(int customerId, DataSet data, SubjectDataImportMappings importMappings, SubjectDataImportOptions options)
        {
            _customerId = customerId;
            _data = data;
            _importMappings = importMappings;
            _options = options;
        }

        /// <summary>
        /// Rows are validated first because the license check needs the final count. The statistics
        /// step runs last and only when no error of any kind was recorded.
        /// </summary>
        internal void ValidateData(SubjectDataImporter importer, ImportActionPlan actionPlan)
        {
            // With no subject sheet mapped there is nothing to check, so no errors are added.
            if (!_importMappings.HaveSubjectSheet)
            {
                return;
            }

            _subjectsToBeAddedToProjectCount = 0;
            foreach (DataRow subjectRow in _data.Tables[SheetName].Rows)
            {
                ValidateSubjectDataRow(subjectRow, actionPlan);
            }
            ValidateProjectLicense(actionPlan);
            // Errors from both the row checks and the license check block the statistics step.
            if (_options.PerformDetailedValidation && actionPlan.Errors.Count == 0)
            {
                CaptureDetailedStatistics(importer, actionPlan);
            }
        }

        /// <summary>
        /// Passes the work to the importer's load routine with false as its first argument, using
        /// the same action plan. It replaces the #S/#PS entries that ValidateSubjectDataRow records
        /// when detailed validation is off.
        /// </summary>
        private static void CaptureDetailedStatistics(SubjectDataImporter importer, ImportActionPlan actionPlan)
        {
            importer.LoadSubjectData(false, actionPlan);
        }

        /// <summary>
        /// Returns int.MinValue as a sentinel when there is no subject or the subject has no user.
        /// That value goes to the password rules for a login that does not exist yet.
        /// </summary>
        private static int GetUserIdFromSubject(Subject subject)
        {
            if (subject?.User == null)
            {
                return int.MinValue;
            }
            return subject.User.UserId;
        }

        private void ValidateProjectLicense(ImportActionPlan actionPlan)
        {
            var project = _importMappings.ProjectValue;
            // A project without a license has no subject limit to enforce.
            if (project.CymeVikLicense == null)
            {
                return;
            }
            int count = ProjectManager.GetNumberOfSubjects(project.ProjectId, false);
            int total = _subjectsToBeAddedToProjectCount + count;
            int? numberOfSubjects = project.CymeVikLicense.NumberOfSubjects;
            // A null NumberOfSubjects means no limit: GetValueOrDefault gives 0, but HasValue is
            // false, so the non-short-circuit & yields false. Example: 3 new plus 48 existing
            // makes 51, which is over a limit of 50 and gives an error listing 3, 48, 51 and 50.
            if (total > numberOfSubjects.GetValueOrDefault() & numberOfSubjects.HasValue)
            {
                ValidationMessage message = new ValidationMessage("SubjectImport.SubjectCountExceedsLicense",
                    _subjectsToBeAddedToProjectCount, count, (_subjectsToBeAddedToProjectCount + count), project.CymeVikLicense.NumberOfSubjects);

                actionPlan.AddError(message);
            }
        }

        /// <summary>
        /// Runs only for projects that use project-specific ids. It enforces one id per subject
        /// across both the sheet and the system.
        /// </summary>
        private void ValidateProjectSpecificId(string referenceId, DataRow subjectRow, bool isSubjectInProject, ImportActionPlan actionPlan)
        {
            var project = _importMappings.ProjectValue;
            if (!project.UseProjectSpecificId)
            {
                return;
            }
            bool projectSpecificIdExistsOnSheet = SubjectImportUtils.DoesColumnExist(SubjectImportSystemColumn.ProjectSpecificId, subjectRow);

            // A subject already in the project keeps its current id when the sheet has no such
            // column.
            if (isSubjectInProject && !projectSpecificIdExistsOnSheet)
            {
                return;
            }
            if (SubjectDataImporter.IsProjectSpecificIdNull(subjectRow))
            {
                // A blank id is an error for a subject new to the project, since it needs an id,
                // or in blank-as-delete mode, since the id would be cleared. Otherwise the
                // existing id is kept.
                if (!isSubjectInProject || _options.TreatBlankAsDelete)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.MissingData", SheetName, SubjectImportSystemColumn.ProjectSpecificId.FullName, referenceId));
                }
                return;
            }
            string projectSpecificId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ProjectSpecificId, subjectRow);
            // The first row using an id wins, and later rows with the same id (ignoring case) get
            // the duplicate error.
            if (_projectSpecificIds.Contains(projectSpecificId))
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.MultipleSubjectsWithProjectSpecificId", projectSpecificId, referenceId, SheetName));
                return;
            }
            // The id is recorded before the system checks, so later repeats are flagged as
            // duplicates even if this row fails below.
            _projectSpecificIds.Add(projectSpecificId);
            string subjectReferenceIdWithPSId = actionPlan.Cache.GetReferenceIdFromProjectSpecificId(projectSpecificId);
            // The id already belongs to a different subject in the system, with reference ids
            // compared ignoring case.
            if (subjectReferenceIdWithPSId != null && !StringUtils.IsEqualIgnoreCase(subjectReferenceIdWithPSId, referenceId))
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.ProjectSpecificIdInUse", projectSpecificId, referenceId));
                return;
            }
            // When the cache maps the id to no subject, this in-project subject is being given a
            // new id. That change is refused unless the project allows editing the id.
            if (isSubjectInProject && !project.IsProjectSpecificIdEditAllowed && subjectReferenceIdWithPSId == null)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.ProjectSpecificIdCannotBeChanged", referenceId));
            }
        }

        private static bool ValidateSubjectCanBeInSystem(string referenceId, bool doesSubjectExist,
            bool allowSubjectsToExist, ImportActionPlan actionPlan)
        {
            // Returns false, after adding the error, only when the subject exists and existing
            // subjects are not allowed. The caller then stops checking that row.
            if (!allowSubjectsToExist & doesSubjectExist)
            {
                ValidationMessage message = new ValidationMessage("SubjectImport.SubjectAlreadyInSystem", referenceId);
                actionPlan.AddError(message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Maximum lengths: 80 for reference id, names, project-specific id and password; 1 for
        /// middle initial; 55 for username; 255 for email; 3 for the active and notification yes/no
        /// columns.
        /// </summary>
        private static void ValidateSubjectSystemVariablesLength(DataRow subjectRow, string referenceId, ImportActionPlan actionPlan)
        {
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.ReferenceId, SheetName, 80, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.FirstName, SheetName, 80, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.MiddleInitial, SheetName, 1, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.LastName, SheetName, 80, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.ProjectSpecificId, SheetName, 80, referenceId, actionPlan);

            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.Username, SheetName, 55, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.Password, SheetName, 80, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.Email, SheetName, 255, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.IsUserActive, SheetName, 3, referenceId, actionPlan);
            SubjectImportUtils.ValidateStringLength(subjectRow, SubjectImportSystemColumn.ReceiveEmailNotifications, SheetName, 3, referenceId, actionPlan);
        }

        private static bool DoesSubjectExistInSystem(string referenceId, SubjectDataImportCache cache)
        {
            return cache.GetSubjectFromReferenceId(referenceId) != null;
        }

        private void ValidateSubjectDoesNotNeedToBeRandomized(string referenceId, ImportActionPlan actionPlan)
        {
            // Called only for subjects being added to the project. Every such subject is rejected
            // when the project randomizes without screening.
            if (_importMappings.ProjectValue.UseRandomization && !_importMappings.ProjectValue.AreSubjectsScreened)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.EnrollInRandomizedStudy", referenceId));
            }
        }

        private static void ValidateLoginBooleanColumn(SubjectImportSystemColumn column, DataRow subjectRow, string referenceId,
             bool subjectLoginInfoInSystem, ImportActionPlan actionPlan)
        {
            // A blank value is allowed only when the subject already has a login to keep. A filled
            // value must parse as yes or no, and GetYesNoValue returns null otherwise.
            if (SubjectImportUtils.IsColumnNull(column, subjectRow))
            {
                if (!subjectLoginInfoInSystem)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.LoginBooleanMissing", SheetName, referenceId, column.FullName));
                }
            }
            else
            {
                bool? yesOrNoValue = SubjectImportUtils.GetYesNoValue(column, subjectRow);
                if (yesOrNoValue == null)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.LoginBooleanInvalid", SheetName, referenceId, column.FullName));
                }
            }
        }

        private void ValidateEmail(string referenceId, DataRow subjectRow, ImportActionPlan actionPlan)
        {
            // Whether a blank email is acceptable depends on the Verified column.
            if (SubjectDataImporter.IsEmailNull(subjectRow))
            {
                ValidateItIsOkayForImportToNotHaveEmail(referenceId, subjectRow, actionPlan);
                return;
            }
            string email = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.Email, subjectRow);
            // A non-null result means the address is invalid. That message is replaced by one that
            // names the row and shows the raw value.
            var message = EmailAddressValidator.Validate(email);
            if (message != null)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidFormat",
                     SheetName, SubjectImportSystemColumn.Email.FullName, referenceId, email));
            }
        }

        private void ValidateSubjectDataRow(DataRow subjectRow, ImportActionPlan actionPlan)
        {
            // A row without a reference id is skipped, and the helper gets the action plan for any
            // reporting.
            if (!SubjectImportUtils.DoesRowHaveReferenceId(subjectRow, SheetName, actionPlan))
            {
                return;
            }

            SubjectDataImportCache cache = actionPlan.Cache;
            string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);
            // A repeated reference id stops validation of the later row, so only the first row's
            // data is checked.
            if (cache.ReferenceIdsOnSubjectSheet.Contains(referenceId))
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.MultipleSubjectsWithReferenceId", referenceId, SheetName));
                return;
            }
            // The id is recorded before the other checks, so a later duplicate is caught even when
            // this row fails.
            cache.ReferenceIdsOnSubjectSheet.Add(referenceId);
            bool doesSubjectExistInSystem = DoesSubjectExistInSystem(referenceId, cache);
            if (!ValidateSubjectCanBeInSystem(referenceId, doesSubjectExistInSystem, _options.AllowSubjectsToExist, actionPlan))
            {
                return;
            }
            // A subject can be in the project only if it exists in the system; new subjects are
            // never looked up in the project.
            bool isSubjectInProject = doesSubjectExistInSystem && cache.IsSubjectInProject(referenceId);
            if (!isSubjectInProject)
            {
                // This counts toward the license total in ValidateProjectLicense.
                _subjectsToBeAddedToProjectCount++;
                ValidateSubjectDoesNotNeedToBeRandomized(referenceId, actionPlan);
            }
            ValidateProjectSpecificId(referenceId, subjectRow, isSubjectInProject, actionPlan);
            // The site id it returns is discarded here, and the call is made only for its
            // validation of the site columns.
            SubjectDataImporter.ValidateAndGetSiteId(referenceId, subjectRow, isSubjectInProject, _options.TreatBlankAsDelete, _importMappings, actionPlan);
            // Login columns are checked only when the mappings let subjects log in and the row
            // carries some user data.
            if (_importMappings.SubjectsCanLogin && SubjectDataImporter.HasAnyUserData(subjectRow))
            {
                ValidateSubjectsUserInformation(subjectRow, referenceId, doesSubjectExistInSystem, actionPlan);
            }
            ValidateEnrollmentAndScreeningDates(referenceId, subjectRow, actionPlan);
            ValidateSubjectSystemVariablesLength(subjectRow, referenceId, actionPlan);
            // The variable-value check gets the inverse of blank-as-delete.
            bool validateAsIfRow = !_options.TreatBlankAsDelete;
            SubjectImportUtils.ValidateVariableValues(subjectRow, referenceId, SheetName, validateAsIfRow, _importMappings, actionPlan);
            // Without detailed validation, each row is recorded under "#S" by existence in the
            // system and under "#PS" by project membership. For example, an existing subject not
            // yet in the project counts as modified under #S and added under #PS.
            if (!_options.PerformDetailedValidation)
            {
                if (doesSubjectExistInSystem)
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

        private void ValidateEnrollmentAndScreeningDates(string referenceId, DataRow subjectRow, ImportActionPlan actionPlan)
        {
            DateTime? enrollmentDate = SubjectDataImporter.GetDate(subjectRow, SubjectImportSystemColumn.EnrollmentDate, actionPlan);
            DateTime? screeningDate = SubjectDataImporter.GetDate(subjectRow, SubjectImportSystemColumn.ScreeningDate, actionPlan);
            bool isSubjectScreened = _importMappings.ProjectValue.AreSubjectsScreened;
            // In a screening project, an enrollment date may be given only for a subject the cache
            // already shows as enrolled.
            if (isSubjectScreened && enrollmentDate != null && !actionPlan.Cache.IsSubjectEnrolled(referenceId))
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.EnrollmentDateScreeningSubject", referenceId));
            }
        }

        private void ValidateSubjectsUserInformation(DataRow subjectRow, string referenceId, bool doesSubjectExist, ImportActionPlan actionPlan)
        {
            // A supplied site code must be one the importing user can administer subjects for; a
            // blank site code skips this check.
            if (!SubjectDataImporter.IsSiteCodeNull(subjectRow))
            {
                string siteCode = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.SiteCode, subjectRow);
                if (!_importMappings.HasSubjectAdminAccessToSite(siteCode))
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.NoSubjectAdminAccess", siteCode, referenceId));
                }
            }
            // Only existing subjects are looked up. subjectLoginInfoInSystem then tells whether
            // blank login fields can fall back to stored values.
            Subject subject = !doesSubjectExist ? null : actionPlan.Cache.GetSubjectFromReferenceId(referenceId);
            bool subjectLoginInfoInSystem = subject?.User != null;
            ValidateUsername(referenceId, subject, subjectRow, subjectLoginInfoInSystem, actionPlan);
            ValidatePassword(referenceId, subject, subjectRow, subjectLoginInfoInSystem, actionPlan);
            ValidateEmail(referenceId, subjectRow, actionPlan);
            ValidateLoginBooleanColumn(SubjectImportSystemColumn.Verified, subjectRow, referenceId, subjectLoginInfoInSystem, actionPlan);
            ValidateLoginBooleanColumn(SubjectImportSystemColumn.IsUserActive, subjectRow, referenceId, subjectLoginInfoInSystem, actionPlan);
            ValidateLoginBooleanColumn(SubjectImportSystemColumn.ReceiveEmailNotifications, subjectRow, referenceId, subjectLoginInfoInSystem, actionPlan);
        }

        private void ValidateItIsOkayForImportToNotHaveEmail(string referenceId, DataRow subjectRow, ImportActionPlan actionPlan)
        {
            // An email is required only when Verified is yes. A blank, "no" or unparsable Verified
            // value returns without error.
            bool? verified = SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.Verified, subjectRow)
                ? null : SubjectImportUtils.GetYesNoValue(SubjectImportSystemColumn.Verified, subjectRow);
            bool? send = verified;
            bool sendIsAYes = true;
            if (send.GetValueOrDefault() != sendIsAYes || !send.HasValue)
            {
                return;
            }
            ValidationMessage message = new ValidationMessage("SubjectImport.EmailMissing",
                 SheetName, SubjectImportSystemColumn.Email.FullName, referenceId);
            actionPlan.AddError(message);
        }

        private void ValidatePassword(string referenceId, Subject subject, DataRow subjectRow, bool subjectLoginInfoInSystem, ImportActionPlan actionPlan)
        {
            // The password is checked only when Verified is yes; any other Verified value skips
            // all password checks.
            bool? verified = SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.Verified, subjectRow)
                ? null : SubjectImportUtils.GetYesNoValue(SubjectImportSystemColumn.Verified, subjectRow);
            bool? send = verified;
            bool sendIsAYes = true;

            if (send.GetValueOrDefault() != sendIsAYes || !send.HasValue)
            {
                return;
            }
            // An empty string stands for "no stored password" for subjects without a login.
            string existingPassword = subjectLoginInfoInSystem ? subject.User.Password : "";
            if (SubjectDataImporter.IsPasswordNull(subjectRow))
            {
                // A blank password is an error in blank-as-delete mode or when no password is
                // stored; otherwise the stored one is kept.
                if (_options.TreatBlankAsDelete || string.IsNullOrEmpty(existingPassword))
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.LoginValueMissing", SheetName, SubjectImportSystemColumn.Password.FullName, referenceId));
                }
                return;
            }
            string password = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.Password, subjectRow);
            // A value that matches the stored hash is treated as unchanged and skips the rule
            // checks.
            if (subjectLoginInfoInSystem && PasswordHash.DoesPasswordMatch(password, existingPassword))
            {
                return;
            }
            int userId = GetUserIdFromSubject(subject);

            // Each rule violation becomes its own import error carrying that rule's message text.
            IList<ValidationMessage> passwordRuleViolations = ServiceLocator<IUserServices>.Instance.VerifyPasswordRulesLegacy(_customerId, userId, password, existingPassword);
            if (passwordRuleViolations.Count > 0)
            {
                foreach (ValidationMessage passwordRuleViolation in passwordRuleViolations)
                {
                    string errorMessage = passwordRuleViolation.GetErrorMessage();
                    actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidPassword",
                                SheetName, SubjectImportSystemColumn.Password.FullName, referenceId, errorMessage));
                }
            }
        }

        private void ValidateUsername(string referenceId, Subject subject, DataRow subjectRow, bool subjectLoginInfoInSystem, ImportActionPlan actionPlan)
        {
            // A subject that already has a login keeps its username when the cell is blank.
            if (subjectLoginInfoInSystem && SubjectDataImporter.IsUsernameNull(subjectRow))
            {
                return;
            }

            int userId = GetUserIdFromSubject(subject);

            if (SubjectDataImporter.IsUsernameNull(subjectRow))
            {
                if (_options.TreatBlankAsDelete || userId == int.MinValue)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.LoginValueMissing", SheetName,
                        SubjectImportSystemColumn.Username.FullName, referenceId));
                }
                return;
            }
            string username = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.Username, subjectRow);
            // The first row using a username wins, and later rows using it, ignoring case, are
            // rejected.
            if (_userNames.Contains(username))
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.MultipleSubjectsWithUserName", SheetName, username, referenceId));
                return;
            }
            // The name is recorded before the ownership check, so a second row reusing the
            // subject's own username is still caught.
            _userNames.Add(username);
            // Re-supplying the subject's own username, ignoring case, needs no system lookup.
            if (subject?.User != null && StringUtils.IsEqualIgnoreCase(username, subject.User.Username))
            {
                return;
            }
            // Any other username that already exists in the system is rejected.
            if (UserManager.DoesUsernameExist(username))
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.UserNameInUse", SheetName, username, referenceId));
            }
        }
    }
}
