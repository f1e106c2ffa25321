/*
 * Imports the rows of the "Subject" table of a DataSet as subjects, project enrollments, subject
 * login users and subject-level variable values, and records statistics, validation errors and
 * added or modified encounters in an ImportActionPlan. For each row, LoadSubjectData creates or
 * updates the subject's name data, then enrolls the subject in the project or updates its project
 * data, and only if the subject ends up in the project goes on to login details and variable
 * values. A persistData flag runs the same path either as a dry run that compares, counts and
 * reports, or as a real import that sets values and saves. Import resets the lists of created and
 * enrolled subject ids that RollbackImport later undoes. Every project id used here comes from the
 * first entry of the mappings' ProjectRoles.
 */
using System;
using System.Collections.Generic;
using System.Data;

using CymeVik.Business.SubjectsNS;
using CymeVik.Business.VariableGroups;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Impl;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;
using CymeVik.Data;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
    using DataSet = System.Data.DataSet;
   /// <summary>
   /// Instances keep per-run state in three id lists, so Import clears all of them before reading
   /// any row.
   /// </summary>
   public sealed class SubjectDataImporter
   {
      /// <summary>
      /// Used both as the DataSet table name and as the sheet label in every validation message
      /// raised here.
      /// </summary>
      internal const string SheetName = "Subject";
      readonly int _customerId;
      readonly string _changeReason;
      readonly DataSet _data;
      readonly SubjectDataImportMappings _importMappings;
      readonly SubjectDataImportOptions _options;
      /// <summary>
      /// Ids of subjects whose id was not yet persisted when their row was read; filled in both dry
      /// and real runs and used by RollbackImport to delete those subjects with all their data.
      /// </summary>
      readonly List<int> _subjectsCreated = new List<int>();
      readonly int _userId;

      /// <summary>
      /// Subjects newly enrolled or screened into the project in this run; RollbackImport removes
      /// each of them from the project.
      /// </summary>
      public List<int> SubjectsEnrolled { get; } = new List<int>();
      /// <summary>
      /// Subjects whose row carried at least one login column while the project allows subject
      /// logins.
      /// </summary>
      internal List<int> SubjectsWithUserData { get; } = new List<int>();

      /// <summary>
      /// Note the parameter order: user id first, then customer id.
      /// </summary>
      internal SubjectDataImporter(int userId, int customerId, SubjectDataImportMappings importMappings,
         DataSet data, String changeReason, SubjectDataImportOptions options)
      {
         _customerId = customerId;
         _changeReason = changeReason;
         _userId = userId;
         _importMappings = importMappings;
         _data = data;
         _options = options;
      }

      /// <summary>
      /// This overload takes customer id before user id and swaps them when chaining, so callers
      /// must mind the order; it supplies options with the second flag true and the other five
      /// false.
      /// </summary>
      internal SubjectDataImporter(int customerId, int userId, SubjectDataImportMappings importMappings, DataSet data, String changeReason)
         : this(userId, customerId, importMappings, data, changeReason, new SubjectDataImportOptions(false, true, false, false, false, false))
      { }

      /// <summary>
      /// Always runs with persistData true; a mapping without a subject sheet returns with empty
      /// lists, so a later rollback does nothing.
      /// </summary>
      internal void Import(ImportActionPlan actionPlan)
      {
         SubjectsWithUserData.Clear();
         _subjectsCreated.Clear();
         SubjectsEnrolled.Clear();
         if (!_importMappings.HaveSubjectSheet)
         {
            return;
         }
         LoadSubjectData(true, actionPlan);
      }

      /// <summary>
      /// Enrollments are removed first, then created subjects are deleted, both using the plan's
      /// import start time for the removal.
      /// </summary>
      internal void RollbackImport(ImportActionPlan actionPlan)
      {
         foreach (int subjectId in SubjectsEnrolled)
         {
            // GetValueOrDefault gives 0 when the first role has no project id.
            int projectId = _importMappings.ProjectRoles[0].ProjectId.GetValueOrDefault();
            SubjectsNS.ProjectSubjectManager.RemoveFromProject(_userId, projectId, subjectId, null, actionPlan.ImportStartTime, true);
         }
         foreach (int subjectId in _subjectsCreated)
         {
            SubjectsNS.SubjectManager.DeleteAndRemoveAllData(subjectId);
         }
      }

      /// <summary>
      /// A new validator is built on every call from the same customer, data, mappings and options,
      /// and receives this importer together with the plan.
      /// </summary>
      internal void ValidateData(ImportActionPlan actionPlan)
      {
         SubjectDataImportValidator validator = new SubjectDataImportValidator(_customerId, _data, _importMappings, _options);
         validator.ValidateData(this, actionPlan);
      }

      /// <summary>
      /// With persistData false, values are compared, counted and reported, but the setters and
      /// save calls guarded by the flag are skipped; cache updates and id lists are still written
      /// in both modes.
      /// </summary>
      internal void LoadSubjectData(bool persistData, ImportActionPlan actionPlan)
      {
         foreach (DataRow subjectRow in _data.Tables[SheetName].Rows)
         {
            // Never returns null: an unknown reference id yields a newly created subject.
            Subject subject = CreateSubjectOrUpdateSubjectSystemData(persistData, subjectRow, actionPlan);
            // inProject is false when the enrollment status is rejected or the site or
            // project-specific id is missing, and then the row's login and variable columns are
            // skipped entirely.
            var (inProject, subjectAddedToProject) = AddSubjectToProjectIfNotInProject(persistData, subject, subjectRow, actionPlan);
            if (inProject)
            {
               AddUserInformation(persistData, subjectAddedToProject, subject, subjectRow, actionPlan);
               int subjectId = subject.SubjectId;
               int projectId = _importMappings.ProjectRoles[0].ProjectId.GetValueOrDefault();
               // Current variable data for the subject is loaded per row, so values added below
               // are compared against what is stored for this project.
               VariableDataEntryDataSet dataSet = SubjectDataEntryManager.GetData(null, _customerId, projectId, subjectId, true, false);
               AddSubjectVariableValues(persistData, subjectId, subjectRow, dataSet, actionPlan);
            }
         }
      }

      /// <summary>
      /// Blank cells give null without an error; text DateTime.Parse rejects, such as "abc", adds
      /// an InvalidFormat error naming the column, reference id and raw value and also gives null,
      /// so callers treat bad dates like absent ones.
      /// </summary>
      internal static DateTime? GetDate(DataRow subjectRow, SubjectImportSystemColumn column, ImportActionPlan actionPlan)
      {
         string valueString = SubjectImportUtils.GetValueFromColumn(column, subjectRow);
         if (String.IsNullOrEmpty(valueString))
         {
            return null;
         }
         try
         {
            return DateTime.Parse(valueString);
         }
         catch
         {
            string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);
            actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidFormat", SheetName, column.FullName, referenceId, valueString));
            return null;
         }
      }

      /// <summary>
      /// True as soon as any of username, password, email, user-active or receive-notifications is
      /// non-null; the verified column alone does not count as user data.
      /// </summary>
      internal static bool HasAnyUserData(DataRow subjectRow)
      {
         if (!IsUsernameNull(subjectRow))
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

      /// <summary>
      /// Int32.MinValue is the "no site" result. A subject already in the project with no site
      /// column gets it silently; a blank site code is an error only for a subject not in the
      /// project or when blanks mean delete; an unmapped code is always an InvalidSite error.
      /// Example: a new subject with a blank site code gets a MissingData error and Int32.MinValue.
      /// </summary>
      internal static int ValidateAndGetSiteId(String referenceId, DataRow subjectRow, bool isSubjectInProject, bool treatBlankAsDelete,
         SubjectDataImportMappings importMappings, ImportActionPlan actionPlan)
      {
         // A missing column, unlike a blank cell, means the sheet does not manage sites at all.
         if (isSubjectInProject && !SubjectImportUtils.DoesColumnExist(SubjectImportSystemColumn.SiteCode, subjectRow))
         {
            return Int32.MinValue;
         }

         if (IsSiteCodeNull(subjectRow))
         {
            if (!isSubjectInProject || treatBlankAsDelete)
            {
               actionPlan.AddError(new ValidationMessage("SubjectImport.MissingData", SheetName, SubjectImportSystemColumn.SiteCode.FullName, referenceId));
            }
            return Int32.MinValue;
         }

         // Only reached when the site cell holds a value, so GetSiteId is never asked about a
         // blank code here.
         string siteCode = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.SiteCode, subjectRow);
         int siteId = importMappings.GetSiteId(siteCode);
         if (siteId == Int32.MinValue)
         {
            actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidSite", SheetName, siteCode, referenceId));
            return Int32.MinValue;
         }

         return siteId;
      }

      /// <summary>
      /// Walks every data export column mapped to the subject sheet, adds each value to the loaded
      /// data set, then applies change reasons, recomputes data entry status for the touched
      /// variable groups and saves once at the end.
      /// </summary>
      void AddSubjectVariableValues(bool persistData, int subjectId, DataRow subjectRow,
         VariableDataEntryDataSet dataSet, ImportActionPlan actionPlan)
      {
         // Read once up front because both flags are only needed for the signature check and the
         // final save.
         bool subjectsAreScreened = _importMappings.ProjectValue.AreSubjectsScreened;
         bool useElectronicSignatures = _importMappings.ProjectValue.UseElectronicSignatures;
         var variableGroupsNeedingReprocessing = new HashSet<int>();
         int projectId = _importMappings.ProjectRoles[0].ProjectId.GetValueOrDefault();
         String referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);
         // Shared across all columns of this row, so the signed-group check can see groups it
         // already skipped for this subject.
         var variableGroupIdsSkippedDueToSignedVg = new List<int>();
         var importedVariableIdsRequiringChangeReason = new List<int>();

         // The two statistics buckets are keyed "#S" for subject variables and "#PS" for
         // project-subject variables.
         var dataExportNames = _importMappings.GetDataExportNames(SheetName);
         var subjectVariableStatistics = actionPlan.GetVariableImportStatistics("#S");
         var projectSubjectVariableStatistics = actionPlan.GetVariableImportStatistics("#PS");
         foreach (String dataExportName in dataExportNames)
         {
            String value = subjectRow[dataExportName].ToString();
            // When blanks mean delete, an empty cell is kept and passed on instead of being
            // skipped.
            if (StringUtils.IsEmpty(value) && !_options.TreatBlankAsDelete)
            {
               continue;
            }
            value = value.Trim();

            DataEntryVariableDefinition variable = _importMappings.GetVariable(dataExportName);
            if (variable == null)
            {
               // An unresolved column is reported but does not stop the remaining columns of the
               // row.
               actionPlan.AddError(new ValidationMessage("SubjectImport.NoVariableForDataExportName", dataExportName));
               continue;
            }
            // System variables are skipped without any error or statistic.
            if (variable.IsSystemVariable)
            {
               continue;
            }
            if (variable.Category == VariableGroupCategory.Interval)
            {
               // Interval variables are rejected here because they belong to the encounter sheet,
               // which the message names.
               actionPlan.AddError(new ValidationMessage("SubjectImport.VariableWrongCategory", dataExportName, "Encounter", SheetName));
               continue;
            }
            int variableGroupId = variable.VariableGroupId;

            // When the vg is signed, the user may not be able to add values for the new vg. A problem would occur if the import skipped one
            // of the variables in the vg, but imported some other variables before/after it resulting in an incomplete data entry status.
            if (SubjectImportUtils.CheckIfVariablePartOfSignedVariableGroup(referenceId, dataSet, variable, value, useElectronicSignatures,
               _options.TreatBlankAsDelete, variableGroupIdsSkippedDueToSignedVg, SheetName, actionPlan))
            {
               // Skipping happens per variable, but the list above lets the helper treat the rest
               // of a signed group the same way.
               continue;
            }

            // Existing values are only allowed to be updated when blanks are not treated as
            // deletes.
            bool updateVariablesIfNeeded = !_options.TreatBlankAsDelete;
            ValueUpdateResult result = SubjectImportDataEntryDataSetAdapter.AddNewVariableValue(projectId, dataSet, subjectId,
               referenceId, SheetName, variable, value, updateVariablesIfNeeded, actionPlan);
            // Only groups whose variables drive a dependency and whose value actually changed are
            // marked for reprocessing.
            if (result.DidValueChange && SubjectImportUtils.IsVariableUsedInVariableGroupDependency(dataSet, variable))
            {
               variableGroupsNeedingReprocessing.Add(variableGroupId);
            }
            if (result.RequiresChangeReason)
            {
               importedVariableIdsRequiringChangeReason.Add(variable.VariableId);
            }
            
            // Interval variables were rejected above, so every other category is counted under
            // "#PS".
            if (variable.Category == VariableGroupCategory.Subject)
            {
               SubjectImportUtils.UpdateStatisticFromResult(subjectVariableStatistics, result);
            }
            else
            {
               SubjectImportUtils.UpdateStatisticFromResult(projectSubjectVariableStatistics, result);
            }
         }

         // Change reasons are attached once for all collected variable ids instead of per
         // variable.
         SubjectImportDataEntryDataSetAdapter.AddChangeReason(dataSet, importedVariableIdsRequiringChangeReason, _changeReason, _importMappings);

         // These sets hold every group of that category touched by the import mapping, not only
         // groups with values in this row.
         HashSet<int> vgIdsForSubjectsTouchedByThisImport = _importMappings.GetVariableGroupsImported(VariableGroupCategory.Subject);
         HashSet<int> vgIdsForProjectSubjectsTouchedByThisImport = _importMappings.GetVariableGroupsImported(VariableGroupCategory.ProjectSubject);
         // Run once per category with the same reprocessing set; a true result records the
         // reference id as having unknown variable groups under that category's key.
         if (SubjectImportDataEntryDataSetAdapter.CalculateVariableGroupDataEntryStatus(dataSet, vgIdsForSubjectsTouchedByThisImport,
            projectId, subjectId, null, variableGroupsNeedingReprocessing))
         {
            actionPlan.AddToEncountersWithSubjectsWithUnknownVariableGroups("#S", referenceId);
         }
         if (SubjectImportDataEntryDataSetAdapter.CalculateVariableGroupDataEntryStatus(dataSet, vgIdsForProjectSubjectsTouchedByThisImport,
            projectId, subjectId, null, variableGroupsNeedingReprocessing))
         {
            actionPlan.AddToEncountersWithSubjectsWithUnknownVariableGroups("#PS", referenceId);
         }

         // Errors counts every error in the plan so far, so one error from an earlier row also
         // prevents saving this and later rows.
         if (persistData && actionPlan.Errors.Count == 0)
         {
            SubjectDataEntryManager.UpdateSubjectVariableData(_userId, projectId, subjectId, subjectsAreScreened,
               CollectionUtils.EmptyIntList, dataSet, null, false);
         }
      }

      /// <summary>
      /// Updates the login user attached to the subject from the row's user columns, counting each
      /// changed field, then saves the subject and, when persisting, may send welcome and
      /// verification emails.
      /// </summary>
      void AddUserInformation(bool persistData, bool subjectAddedToProject, Subject subject, DataRow subjectRow, ImportActionPlan actionPlan)
      {
         // Nothing is done when subject logins are disabled or the row has none of the user
         // columns.
         if (!_importMappings.SubjectsCanLogin || !HasAnyUserData(subjectRow))
         {
            return;
         }
         SubjectsWithUserData.Add(subject.SubjectId);

         bool userIsNew = false;
         User user = subject.User;
         // In a dry run a new user stays detached from the subject, so nothing later in this
         // method reads subject.User unless persisting.
         if (user == null)
         {
            userIsNew = true;
            user = new User(_userId, _customerId, UserType.Subject);
            if (persistData)
            {
               subject.User = user;
            }
         }

         // Names are copied from the subject in both modes, so an existing user's in-memory names
         // follow the subject even in a dry run.
         user.FirstName = subject.FirstName;
         user.MiddleInitial = subject.MiddleInitial;
         user.LastName = subject.LastName;

         var subjectStatistics = actionPlan.GetVariableImportStatistics("#S");
         bool userHasChanged = false;
         String username = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.Username, subjectRow);
         String password = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.Password, subjectRow);
         String email = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.Email, subjectRow);

         //Username
         if (username != null)
         {
            // Only a changed username counts towards statistics and marks the user as changed.
            ValueUpdateResult result = SubjectImportUtils.CompareValues(user.Username, username);
            if (result.DidValueChange)
            {
               userHasChanged = true;
               if (persistData)
               {
                  user.Username = username;
               }
               SubjectImportUtils.UpdateStatisticFromResult(subjectStatistics, result);
            }
         }

         //Password
         if (password != null)
         {
            // The three outcomes are no stored password, a stored hash that does not match, or a
            // match that keeps the all-false result.
            ValueUpdateResult result = new ValueUpdateResult(false, false, false);
            // OriginalPassword holds a hash, so the row's password can only be checked with
            // DoesPasswordMatch, never compared directly.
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
               // The plain password is only handed to SetAndHashPassword, which stores it hashed.
               user.SetAndHashPassword(password);
            }
            if (result.DidValueChange)
            {
               userHasChanged = true;
               SubjectImportUtils.UpdateStatisticFromResult(subjectStatistics, result);
            }
         }
         else if (persistData && userIsNew)
         {
            // A new user without a password column receives a generated password that is
            // immediately marked expired.
            user.SetAndHashPassword(UserServices.GenerateDefaultPassword());
            user.ExpirePassword();
         }

         //IsActive
         if (!SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.IsUserActive, subjectRow))
         {
            bool isActive = SubjectImportUtils.GetYesNoValue(SubjectImportSystemColumn.IsUserActive, subjectRow).GetValueOrDefault();
            // For a new user the value is counted even when it equals the default, because the
            // user is being set up from scratch.
            if (userIsNew || isActive != user.IsActive)
            {
               if (persistData)
               {
                  user.IsActive = isActive;
               }
               if (userIsNew)
               {
                  // New-user fields count as added but do not set userHasChanged, since userIsNew
                  // already forces the save below.
                  subjectStatistics.Added++;
               }
               else
               {
                  userHasChanged = true;
                  subjectStatistics.Updated++;
               }
            }
         }

         //Email address
         if (email != null)
         {
            ValueUpdateResult result = SubjectImportUtils.CompareValues(user.EmailAddress, email);
            if (result.DidValueChange)
            {
               userHasChanged = true;
               if (persistData)
               {
                  user.EmailAddress = email;
               }
               SubjectImportUtils.UpdateStatisticFromResult(subjectStatistics, result);
            }
         }

         //Is Verified
         if (email != null && !SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.Verified, subjectRow))
         {
            bool isVerified = SubjectImportUtils.GetYesNoValue(SubjectImportSystemColumn.Verified, subjectRow).GetValueOrDefault();
            if (isVerified != user.IsVerified)
            {
               if (persistData)
               {
                  user.IsVerified = isVerified;
               }
               if (userIsNew)
               {
                  subjectStatistics.Added++;
               }
               else
               {
                  userHasChanged = true;
                  subjectStatistics.Updated++;
               }
            }
         }

         //Receive Notifications
         if (!SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.ReceiveEmailNotifications, subjectRow))
         {
            bool? receiveEmailNotifications = SubjectImportUtils.GetYesNoValue(SubjectImportSystemColumn.ReceiveEmailNotifications, subjectRow);

            // A value GetYesNoValue cannot read comes back null and is ignored without an error.
            if (receiveEmailNotifications.HasValue && receiveEmailNotifications.Value != user.ReceiveEmailNotifications)
            {
               if (persistData)
               {
                  user.ReceiveEmailNotifications = receiveEmailNotifications.Value;
               }
               if (userIsNew)
               {
                  subjectStatistics.Added++;
               }
               else
               {
                  userHasChanged = true;
                  subjectStatistics.Updated++;
               }
            }
         }

         if (persistData)
         {
            if (userIsNew || userHasChanged)
            {
               // The user is saved through the subject, so one UpdateData call covers both.
               SubjectManager.UpdateData(subject);
            }

            // Emails need an email value from the row and an active user; SubjectsCanLogin was
            // already checked at the start of the method.
            if (email != null && user.IsActive && _importMappings.SubjectsCanLogin)
            {
               int siteId = subject.Enrollment.ProjectSubject.SiteId;
               // The portal is picked by the subject's site, falling back to a default portal.
               Portal portal = PortalUtils.GetForSiteOrDefault(_importMappings.Portals, siteId);

               // Welcome messages go only to subjects added to the project in this run, and only
               // when the option asks for them.
               if (subjectAddedToProject && _options.SendWelcomeEmail)
               {
                  ServiceLocator<IEmailServices>.Instance.SendWelcomeMessage(_importMappings.ProjectValue, portal, subject, subject.User, null);
               }

               // A verification email goes to each new user not marked verified by the row.
               if (userIsNew && !user.IsVerified)
               {
                  ServiceLocator<IEmailServices>.Instance.SendEmailAddressVerificationEmail(_importMappings.ProjectValue, portal, user, null);
               }
            }
         }
      }

      /// <summary>
      /// Finds the subject for the row's reference id in the plan's cache or creates one, applies
      /// first name, middle initial and last name, saves when persisting and something changed, and
      /// records the subject as an added or modified encounter.
      /// </summary>
      Subject CreateSubjectOrUpdateSubjectSystemData(bool persistData, DataRow subjectRow, ImportActionPlan actionPlan)
      {
         bool isSubjectNew = false;
         bool subjectDataChanged = false;
         var subjectStatistics = actionPlan.GetVariableImportStatistics("#S"); ;

         String referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);

         // Create or load subject
         Subject subject = actionPlan.Cache.GetSubjectFromReferenceId(referenceId);
         if (subject == null)
         {
            subject = new Subject(_customerId, _userId);
            subject.Enrollment = new Enrollment(_userId, subject.SubjectId, _importMappings.ProjectRoles, _importMappings.ProjectValue);
            subject.ReferenceId = referenceId;
            actionPlan.Cache.ReferenceIdToSubjectDictionary[referenceId] = subject;
         }

         // Note a subject can exist in the customer and not have been enrolled in a study.
         if (!EntityIdManager.IsIdForPersistedEntity(subject.SubjectId))
         {
            isSubjectNew = true;
            subjectDataChanged = true;
            subjectStatistics.Added++;
         }

         // First name
         if (!IsFirstNameNull(subjectRow))
         {
            String firstName = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.FirstName, subjectRow);
            ValueUpdateResult result = SubjectImportUtils.CompareValues(subject.FirstName, firstName);
            if (result.DidValueChange)
            {
               subjectDataChanged = true;
               if (persistData)
               {
                  subject.FirstName = firstName;
                  // A change reason is stored only when the comparison demands one and the project
                  // uses change reasons.
                  if (result.RequiresChangeReason && _importMappings.ProjectValue.UseChangeReason)
                  {
                     subject.FirstNameChangeReason = _changeReason;
                  }
               }
               SubjectImportUtils.UpdateStatisticFromResult(subjectStatistics, result);
            }
         }

         //Middle initial
         if (!IsMiddleInitialNull(subjectRow))
         {
            String middleInitial = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.MiddleInitial, subjectRow);
            ValueUpdateResult result = SubjectImportUtils.CompareValues(subject.MiddleInitial, middleInitial);
            if (result.DidValueChange)
            {
               subjectDataChanged = true;
               if (persistData)
               {
                  subject.MiddleInitial = middleInitial;
                  if (result.RequiresChangeReason && _importMappings.ProjectValue.UseChangeReason)
                  {
                     subject.MiddleInitialChangeReason = _changeReason;
                  }
               }
               SubjectImportUtils.UpdateStatisticFromResult(subjectStatistics, result);
            }
         }

         //Last name
         if (!IsLastNameNull(subjectRow))
         {
            String lastName = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.LastName, subjectRow);
            ValueUpdateResult result = SubjectImportUtils.CompareValues(subject.LastName, lastName);
            if (result.DidValueChange)
            {
               subjectDataChanged = true;
               if (persistData)
               {
                  subject.LastName = lastName;
                  if (result.RequiresChangeReason && _importMappings.ProjectValue.UseChangeReason)
                  {
                     subject.LastNameChangeReason = _changeReason;
                  }
               }
               SubjectImportUtils.UpdateStatisticFromResult(subjectStatistics, result);
            }
         }

         // One save covers all three name fields, and a new subject is always saved when
         // persisting.
         if (persistData && subjectDataChanged)
         {
            SubjectManager.UpdateData(subject);
         }
         if (isSubjectNew)
         {
            // Read after the save, so when persisting the recorded id and the id copied into the
            // project subject are the ones present after UpdateData.
            _subjectsCreated.Add(subject.SubjectId);
            if (persistData)
            {
               subject.Enrollment.ProjectSubject.SubjectId = subject.SubjectId;
            }
         }

         // Updated for every row, new or existing, so later steps can map the reference id to a
         // subject id.
         actionPlan.Cache.ReferenceIdToSubjectIdDictionary[referenceId] = subject.SubjectId;
         if (isSubjectNew)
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
      /// All three updaters run in turn, because each is called separately rather than in a
      /// short-circuited condition, and a single save follows if any of them reports a change.
      /// </summary>
      void UpdateProjectSubjectData(bool persistData, Subject subject, DataRow subjectRow, ImportActionPlan actionPlan)
      {
         bool siteIdChanged = UpdateSiteId(persistData, subject, subjectRow, actionPlan);
         bool projectSpecificIdChanged = UpdateProjectSpecificId(persistData, subject, subjectRow, actionPlan);
         bool enrollmentOrScreeningDateChanged = UpdateEnrollmentAndScreeningDate(persistData, subject, subjectRow, actionPlan);

         if (persistData && (siteIdChanged || projectSpecificIdChanged || enrollmentOrScreeningDateChanged))
         {
            ProjectSubjectManager.UpdateData(subject.Enrollment.ProjectSubject.DataSet.ProjectSubject[0]);
         }
      }

      /// <summary>
      /// Returns false without parsing when the project hides these dates. Blank cells never clear
      /// a stored date; each changed date adds one to "#PS" Updated, so two changed dates add two.
      /// </summary>
      bool UpdateEnrollmentAndScreeningDate(bool persistData, Subject subject, DataRow subjectRow, ImportActionPlan actionPlan)
      {
         if (!_importMappings.ProjectValue.ShowScreeningAndEnrollmentDate)
         {
            return false;
         }
         // Date parse errors from GetDate are reported here even though the row goes on.
         var projectSubjectStatistics = actionPlan.GetVariableImportStatistics("#PS");

         bool updated = false;
         DateTime? enrollmentDate = GetDate(subjectRow, SubjectImportSystemColumn.EnrollmentDate, actionPlan);
         DateTime? screeningDate = GetDate(subjectRow, SubjectImportSystemColumn.ScreeningDate, actionPlan);

         if (screeningDate.HasValue && screeningDate != subject.Enrollment.ProjectSubject.ScreeningDate)
         {
            projectSubjectStatistics.Updated++;
            updated = true;
            if (persistData)
            {
               subject.Enrollment.ProjectSubject.ScreeningDate = screeningDate;
               if (_importMappings.ProjectValue.UseChangeReason && subject.Enrollment.ProjectSubject.ScreeningDate.HasValue)
               {
                  subject.Enrollment.ProjectSubject.ScreeningDateChangeReason = _changeReason;
               }
            }
         }
         if (enrollmentDate.HasValue && enrollmentDate != subject.Enrollment.ProjectSubject.EnrollmentDate)
         {
            projectSubjectStatistics.Updated++;
            updated = true;
            if (persistData)
            {
               subject.Enrollment.ProjectSubject.EnrollmentDate = enrollmentDate;
               if (_importMappings.ProjectValue.UseChangeReason && subject.Enrollment.ProjectSubject.EnrollmentDate.HasValue)
               {
                  subject.Enrollment.ProjectSubject.EnrollmentDateChangeReason = _changeReason;
               }
            }
         }

         return updated;
      }

      /// <summary>
      /// Returns false when the project has no project-specific ids or the cell is blank, so a
      /// blank cell never clears an existing id.
      /// </summary>
      bool UpdateProjectSpecificId(bool persistData, Subject subject, DataRow subjectRow, ImportActionPlan actionPlan)
      {
         if (!_importMappings.ProjectValue.UseProjectSpecificId)
         {
            return false;
         }

         String projectSpecificId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ProjectSpecificId, subjectRow);
         if (String.IsNullOrEmpty(projectSpecificId))
         {
            return false;
         }

         // Compared ignoring case, so "ab1" against a stored "AB1" counts as unchanged and the new
         // casing is not applied.
         if (!StringUtils.IsEqualIgnoreCase(subject.Enrollment.ProjectSubject.ProjectSpecificId, projectSpecificId))
         {
            if (persistData)
            {
               subject.Enrollment.ProjectSubject.ProjectSpecificId = projectSpecificId;
               if (_importMappings.ProjectValue.UseChangeReason)
               {
                  subject.Enrollment.ProjectSubject.ProjectSpecificIdChangeReason = _changeReason;
               }
            }
            actionPlan.GetVariableImportStatistics("#PS").Updated++;
            return true;
         }

         return false;
      }

      /// <summary>
      /// A blank or unmapped site code returns false without an error; those errors come from
      /// ValidateAndGetSiteId.
      /// </summary>
      bool UpdateSiteId(bool persistData, Subject subject, DataRow subjectRow, ImportActionPlan actionPlan)
      {
         String siteCode = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.SiteCode, subjectRow);
         if (String.IsNullOrEmpty(siteCode))
         {
            return false;
         }

         int siteId = _importMappings.GetSiteId(siteCode);
         if (siteId == Int32.MinValue)
         {
            return false;
         }

         int currentSiteId = subject.Enrollment.ProjectSubject.SiteId;
         if (siteId != currentSiteId)
         {
            if (persistData)
            {
               // Setting the site goes through SetSiteId with the project roles rather than
               // assigning SiteId directly.
               subject.Enrollment.ProjectSubject.SetSiteId(siteId, _importMappings.ProjectRoles);
               if (_importMappings.ProjectValue.UseChangeReason)
               {
                  subject.Enrollment.ProjectSubject.SiteIdChangeReason = _changeReason;
               }
            }

            actionPlan.GetVariableImportStatistics("#PS").Updated++;
            return true;
         }
         return false;
      }

      (bool inProject, bool subjectAddedToProject) AddSubjectToProjectIfNotInProject(bool persistData, Subject subject, DataRow subjectRow,
         ImportActionPlan actionPlan)
      {
         // Enrolled, screening and unknown statuses fall through to updating the existing
         // enrollment at the end; any other status except NotInProject and the enum default is an
         // error; NotInProject and the default lead to a new enrollment.
         EnrollmentStatus enrollmentStatus = actionPlan.Cache.GetEnrollmentStatus(subject.ReferenceId);
         if (enrollmentStatus == EnrollmentStatus.Enrolled) { }
         else if (enrollmentStatus == EnrollmentStatus.InScreening) { }
         else if (enrollmentStatus == EnrollmentStatus.FailedScreening) { }
         else if (enrollmentStatus == EnrollmentStatus.PassedScreening) { }
         else if (enrollmentStatus == EnrollmentStatus.Unknown)
         {
            // This shouldn't happen unless there is currently an import job running. We assume we can modify the data, but the import may fail
            // when it tries to save or the data in the system may have changed when the currently running import job ran.
         }
         else if (enrollmentStatus != EnrollmentStatus.NotInProject && enrollmentStatus != default(EnrollmentStatus))
         {
            // Returning not-in-project makes LoadSubjectData skip this row's user and variable
            // data.
            actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidSubjectStatus", SheetName, subject.ReferenceId, enrollmentStatus.ToString()));
            return (false, false);
         }
         else
         {
            // Recorded before site validation, so a row that then fails the site check is still
            // listed as added.
            actionPlan.AddToEncountersAdded("#PS", subject.ReferenceId);

            // Passing false for in-project means a blank site code is always reported as missing
            // here.
            int siteId = ValidateAndGetSiteId(subject.ReferenceId, subjectRow, false, _options.TreatBlankAsDelete, _importMappings, actionPlan);
            if (siteId == Int32.MinValue)
            {
               return (false, false);
            }

            if (persistData)
            {
               // Projects with screening start the subject in screening; all others enroll it
               // directly.
               if (_importMappings.ProjectValue.AreSubjectsScreened)
               {
                  subject.Enrollment.Screen();
               }
               else
               {
                  subject.Enrollment.Enroll();
               }
            }

            var projectSubjectStatistics = actionPlan.GetVariableImportStatistics("#PS");
            if (_importMappings.ProjectValue.UseProjectSpecificId)
            {
               if (IsProjectSpecificIdNull(subjectRow))
               {
                  // This failure isn't added to the encounter statistics, which is different from the subject or user failures.
                  actionPlan.AddError(new ValidationMessage("SubjectImport.MissingData", SheetName,
                     SubjectImportSystemColumn.ProjectSpecificId.FullName, subject.ReferenceId));
                  // The subject is reported as added to the project but not in it, so its
                  // remaining data is skipped, and it is not recorded in SubjectsEnrolled even
                  // though Screen or Enroll may already have run in memory.
                  return (false, true);
               }
               // Together with the increment below, a new enrollment with a project-specific id
               // adds two to "#PS" Added.
               projectSubjectStatistics.Added++;
               if (persistData)
               {
                  String projectSpecificId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ProjectSpecificId, subjectRow);
                  subject.Enrollment.ProjectSubject.ProjectSpecificId = projectSpecificId;
                  // Subject id was set to zero when the data was copied from the datarow into the datatable
                  subject.Enrollment.ProjectSubject.SubjectId = subject.SubjectId;
               }
            }

            // Dates supplied for a new enrollment are counted under Updated, not Added.
            UpdateEnrollmentAndScreeningDate(persistData, subject, subjectRow, actionPlan);

            projectSubjectStatistics.Added++;
            if (persistData)
            {
               subject.Enrollment.ProjectSubject.SetSiteId(siteId, _importMappings.ProjectRoles);
               // The project subject row is saved after its site is set, so site, dates and
               // project-specific id go out in one save.
               ProjectSubjectManager.UpdateData(subject.Enrollment.ProjectSubject.DataSet.ProjectSubject[0]);
            }
            // Added in dry runs too, so the list also reflects what a real run would enroll.
            SubjectsEnrolled.Add(subject.SubjectId);
            return (true, true);
         }

         // Existing enrollments are reported as modified and have their site, project-specific id
         // and dates compared with the row.
         actionPlan.AddToEncountersModified("#PS", subject.ReferenceId);
         UpdateProjectSubjectData(persistData, subject, subjectRow, actionPlan);
         return (true, false);
      }
      #region Get data on an object from a data row
      /// <summary>
      /// Each helper in this region asks SubjectImportUtils whether one system column is null in
      /// the row; the internal ones are also used outside this class in the assembly.
      /// </summary>
      internal static bool IsEmailNull(DataRow subjectRow)
      {
         return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.Email, subjectRow);
      }

      static bool IsFirstNameNull(DataRow subjectRow)
      {
         return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.FirstName, subjectRow);
      }

      static bool IsMiddleInitialNull(DataRow subjectRow)
      {
         return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.MiddleInitial, subjectRow);
      }

      static bool IsLastNameNull(DataRow subjectRow)
      {
         return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.LastName, subjectRow);
      }

      internal static bool IsPasswordNull(DataRow subjectRow)
      {
         return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.Password, subjectRow);
      }

      /// <summary>
      /// A null project-specific id makes a new enrollment fail with MissingData when the project
      /// uses these ids.
      /// </summary>
      internal static bool IsProjectSpecificIdNull(DataRow subjectRow)
      {
         return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.ProjectSpecificId, subjectRow);
      }

      static bool IsReceiveNotificationsNull(DataRow subjectRow)
      {
         return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.ReceiveEmailNotifications, subjectRow);
      }

      /// <summary>
      /// Feeds the missing-site check in ValidateAndGetSiteId, which depends on the
      /// blank-versus-absent distinction.
      /// </summary>
      internal static bool IsSiteCodeNull(DataRow subjectRow)
      {
         return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.SiteCode, subjectRow);
      }

      /// <summary>
      /// One of the five checks HasAnyUserData uses to decide whether a row carries login data.
      /// </summary>
      internal static bool IsUsernameNull(DataRow subjectRow)
      {
         return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.Username, subjectRow);
      }

      static bool IsUserActiveNull(DataRow subjectRow)
      {
         return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.IsUserActive, subjectRow);
      }
      #endregion Get data on an object from a data row
   }
}
