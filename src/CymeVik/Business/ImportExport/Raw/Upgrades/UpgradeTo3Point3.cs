/*
 * Upgrades a raw export archive, held as a SharpZipLib ZipFile, to the 3.3 layout by editing its
 * entries through RawUpgradeUtils. Each table is a pair of entries: Name.csv holds the data, and
 * Name.csv.dt lists one ColumnName,ColumnSize,DataTypeName row per column. Every step here edits
 * both halves of a pair so they stay matched. Upgrade runs the steps in a fixed order: new columns
 * with defaults, dropped columns, renamed tables and columns, then brand-new tables. The last step
 * moves the project's notification and welcome email settings out of Project.csv into a new
 * EmailTemplate table.
 */
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Core.Csv;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    /// <summary>
    /// Holds no state; every method takes the same ZipFile and works only through it.
    /// </summary>
    public static class UpgradeTo3Point3
    {
        /// <summary>
        /// Entries are found by name, so the archive must already contain every table named in
        /// these steps. Later renames on Users.csv and Subject.csv run after the column additions
        /// to those same files, so they act on the header row those additions produced.
        /// </summary>
        public static void Upgrade(ZipFile zipFile)
        {
            AddNewFieldsToProject(zipFile);
            RemoveFieldsFromProject(zipFile);

            AddNewFieldsToEncounter(zipFile);

            AddAndRemoveFieldsInInterval(zipFile);

            AddNewFieldsToSite(zipFile);

            AddNewFieldsToUsers(zipFile);

            AddNewFieldsToSubject(zipFile);

            AddNewFieldsToVariable(zipFile);

            ChangeTablePrognosticFactorToStratificationFactor(zipFile);

            ChangeSubjectTreatmentCodeToRandomizationId(zipFile);

            ChangeLoginNameToUsername(zipFile);
            ChangeEmailToEmailAddress(zipFile);

            AddProjectSubjectVariableValueDoubleTables(zipFile);
            AddPortalTables(zipFile);

            RemoveEmailTemplatesFromProjectAndPutInTheirOwnFile(zipFile);
        }

        private static void AddNewFieldsToProject(ZipFile zipFile)
        {
            // Each addition writes a schema row (name, size as a string, SQL type name) and then
            // fills the new data column with the single default given. Bit columns take the text
            // "FALSE" or "TRUE", here FALSE for existing projects.
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "DoubleDataEnterAllSubjects", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "DoubleDataEnterAllSubjects", "FALSE");

            // SubjectSequence starts at 0; Site.csv gets a column of the same name and default
            // further down.
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "SubjectSequence", "4", "int");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "SubjectSequence", "0");
        }

        private static void RemoveFieldsFromProject(ZipFile zipFile)
        {
            // Deletion mirrors addition: the schema row and the data column are removed together
            // so the .dt rows and the .csv columns keep matching.
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "AllowSubjectsToEditPastForms");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "AllowSubjectsToEditPastForms");

            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "AllowSubjectsAccessToFormHistory");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "AllowSubjectsAccessToFormHistory");
        }

        private static void AddNewFieldsToEncounter(ZipFile zipFile)
        {
            // Existing encounters all get the same fixed CreateDate, written as yyyy-MM-dd
            // HH:mm:ss text for a datetime column of size 8.
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Encounter.csv.dt", "CreateDate", "8", "datetime");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Encounter.csv", "CreateDate", "2013-01-01 00:00:00");

            // An empty-string default leaves LastAllowableSubjectEditTime blank in existing rows.
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Encounter.csv.dt", "LastAllowableSubjectEditTime", "8", "datetime");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Encounter.csv", "LastAllowableSubjectEditTime", "");
        }

        private static void AddAndRemoveFieldsInInterval(ZipFile zipFile)
        {
            // AllowSubjectsToCreate is dropped without its values being read, so the new subject
            // create, edit and view columns below start from fixed defaults rather than from it.
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Interval.csv.dt", "AllowSubjectsToCreate");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "Interval.csv", "AllowSubjectsToCreate");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Interval.csv.dt", "ForAnonymousDataEntry", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Interval.csv", "ForAnonymousDataEntry", "FALSE");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Interval.csv.dt", "SendEncounterDueNotifications", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Interval.csv", "SendEncounterDueNotifications", "TRUE");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Interval.csv.dt", "EncounterSubjectCreateDays", "4", "int");
            // Defaults for existing intervals are create 15, edit 24 and view 168. The create and
            // edit rule-id columns are left blank, while EncounterSubjectViewRuleId gets 1.
            RawUpgradeUtils.AddColumnOfData(zipFile, "Interval.csv", "EncounterSubjectCreateDays", "15");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Interval.csv.dt", "EncounterSubjectCreateRuleId", "4", "int");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Interval.csv", "EncounterSubjectCreateRuleId", "");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Interval.csv.dt", "EncounterSubjectEditHours", "4", "int");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Interval.csv", "EncounterSubjectEditHours", "24");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Interval.csv.dt", "EncounterSubjectEditRuleId", "4", "int");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Interval.csv", "EncounterSubjectEditRuleId", "");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Interval.csv.dt", "EncounterSubjectViewHours", "4", "int");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Interval.csv", "EncounterSubjectViewHours", "168");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Interval.csv.dt", "EncounterSubjectViewRuleId", "4", "int");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Interval.csv", "EncounterSubjectViewRuleId", "1");
        }

        private static void AddNewFieldsToSite(ZipFile zipFile)
        {
            // Same column, size and default as Project.SubjectSequence, added per site.
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Site.csv.dt", "SubjectSequence", "4", "int");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Site.csv", "SubjectSequence", "0");
        }

        private static void AddNewFieldsToSubject(ZipFile zipFile)
        {
            // Existing subjects are marked TRUE, as users are in Users.csv; the column is
            // UserIsVerified here but IsVerified there.
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Subject.csv.dt", "UserIsVerified", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Subject.csv", "UserIsVerified", "TRUE");
        }

        private static void AddNewFieldsToUsers(ZipFile zipFile)
        {
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Users.csv.dt", "IsVerified", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Users.csv", "IsVerified", "TRUE");
        }

        private static void AddNewFieldsToVariable(ZipFile zipFile)
        {
            // Existing variables all default to TRUE for SubjectSearchParameter.
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Variable.csv.dt", "SubjectSearchParameter", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Variable.csv", "SubjectSearchParameter", "TRUE");
        }

        /// <summary>
        /// Renames a column in both halves of each table. The .csv name lives in the header row,
        /// but in the .dt file the name is a data row under the ColumnName header, so each half
        /// needs a different call.
        /// </summary>
        private static void ChangeLoginNameToUsername(ZipFile zipFile)
        {
            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "Users.csv", "LoginName", "Username");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "Users.csv.dt", "LoginName", "Username");

            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "Subject.csv", "LoginName", "Username");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "Subject.csv.dt", "LoginName", "Username");
        }

        private static void ChangeEmailToEmailAddress(ZipFile zipFile)
        {
            // Same two-part rename as LoginName, applied to the Users and Subject tables.
            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "Users.csv", "Email", "EmailAddress");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "Users.csv.dt", "Email", "EmailAddress");

            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "Subject.csv", "Email", "EmailAddress");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "Subject.csv.dt", "Email", "EmailAddress");
        }

        private static void ChangeSubjectTreatmentCodeToRandomizationId(ZipFile zipFile)
        {
            // ProjectSubjectDeleted gets the identical rename, so both tables end up with the same
            // column name.
            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "ProjectSubject.csv", "SubjectTreatmentCode", "RandomizationId");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "ProjectSubject.csv.dt", "SubjectTreatmentCode", "RandomizationId");

            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "ProjectSubjectDeleted.csv", "SubjectTreatmentCode", "RandomizationId");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "ProjectSubjectDeleted.csv.dt", "SubjectTreatmentCode", "RandomizationId");
        }

        private static void ChangeTablePrognosticFactorToStratificationFactor(ZipFile zipFile)
        {
            // Renaming both entries keeps the data file and its schema under one table name.
            RawUpgradeUtils.ChangeFileName(zipFile, "PrognosticFactor.csv", "StratificationFactor.csv");
            RawUpgradeUtils.ChangeFileName(zipFile, "PrognosticFactor.csv.dt", "StratificationFactor.csv.dt");
        }

        /// <summary>
        /// Schema for the new EmailTemplate table in the shared .dt layout. Its rows follow the
        /// order in which the CSV header is written below, and Body's size 2147483647 equals
        /// int.MaxValue.
        /// </summary>
        private const string EmailTemplateDtFileData = "ColumnName,ColumnSize,DataTypeName"
            + "\r\nGlobalId,16,uniqueidentifier"
            + "\r\nPortalGlobalId,16,uniqueidentifier"
            + "\r\nName,80,varchar"
            + "\r\nEmailTemplateTypeId,4,int"
            + "\r\nSentFrom,500,varchar"
            + "\r\nSubject,1000,varchar"
            + "\r\nBody,2147483647,varchar"
            + "\r\n";

        /// <summary>
        /// Drops the eight notification and welcome columns from Project's schema and data, then
        /// turns the values removed from the data into two EmailTemplate rows.
        /// </summary>
        private static void RemoveEmailTemplatesFromProjectAndPutInTheirOwnFile(ZipFile zipFile)
        {
            // All schema rows are deleted first; the data removals that follow return the values
            // needed later.
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "NotificationEmailTo");
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "NotificationEmailFrom");
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "NotificationEmailSubject");
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "NotificationEmailBody");

            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "WelcomeEmailTo");
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "WelcomeEmailFrom");
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "WelcomeEmailSubject");
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "WelcomeEmailBody");

            // The To values are discarded, because EmailTemplate has no recipient column to carry
            // them.
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "NotificationEmailTo");
            // RemoveColumnOfData returns the removed column's values as a list; only index 0 of
            // each list is read below.
            IList<string> notificationEmailFrom = RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "NotificationEmailFrom");
            IList<string> notificationEmailSubject = RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "NotificationEmailSubject");
            IList<string> notificationEmailBody = RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "NotificationEmailBody");

            RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "WelcomeEmailTo");
            IList<string> welcomeEmailFrom = RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "WelcomeEmailFrom");
            IList<string> welcomeEmailSubject = RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "WelcomeEmailSubject");
            IList<string> welcomeEmailBody = RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "WelcomeEmailBody");

            // The schema entry comes straight from the constant. The data entry is built in a
            // stream because its values come from the archive.
            RawUpgradeUtils.AddFile(zipFile, "EmailTemplate.csv.dt", EmailTemplateDtFileData);

            // Not disposed on its own: disposing the StreamWriter at the end of the using block
            // closes this stream too, so AddFile has to run inside the block.
            MemoryStream emailTemplateCsv = new MemoryStream();
            using (StreamWriter emailTemplateCsvStreamWriter = new StreamWriter(emailTemplateCsv))
            {
                // Header row, written in the same column order as EmailTemplateDtFileData.
                CsvWriter emailTemplateCsvWriter = new CsvWriter(emailTemplateCsvStreamWriter);
                emailTemplateCsvWriter.Write("GlobalId", false);
                emailTemplateCsvWriter.Write("PortalGlobalId", false);
                emailTemplateCsvWriter.Write("Name", false);
                emailTemplateCsvWriter.Write("EmailTemplateTypeId", false);
                emailTemplateCsvWriter.Write("SentFrom", false);
                emailTemplateCsvWriter.Write("Subject", false);
                emailTemplateCsvWriter.Write("Body", false);
                emailTemplateCsvWriter.WriteLine();

                // Each template gets a new random GlobalId, so separate runs of the upgrade
                // produce different ids.
                emailTemplateCsvWriter.Write(System.Guid.NewGuid().ToString(), false);
                // PortalGlobalId is written as null for both template rows.
                emailTemplateCsvWriter.Write(null, false);
                emailTemplateCsvWriter.Write("Encounter Due", false);
                // The enum's numeric value is formatted with InvariantCulture, so the text does
                // not depend on the current culture.
                emailTemplateCsvWriter.Write(((int)Batch.EmailTemplateType.EncounterDue).ToString(CultureInfo.InvariantCulture), false);
                // Takes only the first Project row's values, so each list needs at least one
                // entry. Email values on any further project rows are not carried over.
                emailTemplateCsvWriter.Write(notificationEmailFrom[0], false);
                emailTemplateCsvWriter.Write(notificationEmailSubject[0], false);
                emailTemplateCsvWriter.Write(notificationEmailBody[0], false);
                emailTemplateCsvWriter.WriteLine();

                emailTemplateCsvWriter.Write(System.Guid.NewGuid().ToString(), false);
                emailTemplateCsvWriter.Write(null, false);
                emailTemplateCsvWriter.Write("Welcome", false);
                emailTemplateCsvWriter.Write(((int)Batch.EmailTemplateType.Welcome).ToString(CultureInfo.InvariantCulture), false);
                emailTemplateCsvWriter.Write(welcomeEmailFrom[0], false);
                emailTemplateCsvWriter.Write(welcomeEmailSubject[0], false);
                emailTemplateCsvWriter.Write(welcomeEmailBody[0], false);
                emailTemplateCsvWriter.WriteLine();

                // Flush moves the buffered text into the MemoryStream, and rewinding to 0 lets
                // AddFile read it from the start. Skipping either step would leave the added entry
                // empty or cut short.
                emailTemplateCsvStreamWriter.Flush();
                emailTemplateCsv.Position = 0;
                RawUpgradeUtils.AddFile(zipFile, "EmailTemplate.csv", emailTemplateCsv);
            }
        }

        private static void AddProjectSubjectVariableValueDoubleTables(ZipFile zipFile)
        {
            // Each new table is added as a header-only .csv plus its .dt schema, so the table
            // exists in the archive but has no rows.
            AddProjectSubjectVariableValueDoubleTable(zipFile);
            AddProjectSubjectVariableValueDoubleAuditTable(zipFile);
        }

        private static void AddPortalTables(ZipFile zipFile)
        {
            // Same header-only pattern for the five portal tables. In each one the .csv header
            // lists its columns in the order of its .dt rows.
            AddPortal(zipFile);
            AddDefaultPortal(zipFile);
            AddPortalPage(zipFile);
            AddPortalPageReference(zipFile);
            AddPortalPageBrokenReference(zipFile);
        }

        private static void AddProjectSubjectVariableValueDoubleTable(ZipFile zipFile)
        {
            // Header names must match the .dt ColumnName values one for one; here there are four
            // columns.
            RawUpgradeUtils.AddFile(zipFile, "ProjectSubjectVariableValueDouble.csv", "SubjectGlobalId,CurrentVariableGlobalId,VariableValue,Memo");
            RawUpgradeUtils.AddFile(zipFile, "ProjectSubjectVariableValueDouble.csv.dt", "ColumnName,ColumnSize,DataTypeName"
                + "\r\nSubjectGlobalId,16,uniqueidentifier"
                + "\r\nCurrentVariableGlobalId,16,uniqueidentifier"
                + "\r\nVariableValue,256,varchar"
                + "\r\nMemo,2147483647,varchar");
        }

        private static void AddProjectSubjectVariableValueDoubleAuditTable(ZipFile zipFile)
        {
            // Same pattern for the audit table. ActionTaken is a one-character char column, and
            // the value columns are varchar.
            RawUpgradeUtils.AddFile(zipFile, "ProjectSubjectVariableDoubleAuditLog.csv", "ActionDate,ActionTaken,UserGlobalId,SubjectGlobalId,CurrentVariableGlobalId,SystemVariableId,OldValue,NewValue,ChangeReason,OldPickListValue,NewPickListValue");
            RawUpgradeUtils.AddFile(zipFile, "ProjectSubjectVariableDoubleAuditLog.csv.dt", "ColumnName,ColumnSize,DataTypeName"
                + "\r\nActionDate,8,datetime"
                + "\r\nActionTaken,1,char"
                + "\r\nUserGlobalId,16,uniqueidentifier"
                + "\r\nSubjectGlobalId,16,uniqueidentifier"
                + "\r\nCurrentVariableGlobalId,16,uniqueidentifier"
                + "\r\nSystemVariableId,4,int"
                + "\r\nOldValue,2147483647,varchar"
                + "\r\nNewValue,2147483647,varchar"
                + "\r\nChangeReason,3000,varchar"
                + "\r\nOldPickListValue,256,varchar"
                + "\r\nNewPickListValue,256,varchar");
        }

        private static void AddPortal(ZipFile zipFile)
        {
            // Eleven columns: ids, text fields, two int type ids and three bit flags.
            RawUpgradeUtils.AddFile(zipFile, "Portal.csv", "GlobalId,SiteGlobalId,Name,Description,Fqdn,Code,UserTypeId,PreferredUrlTypeId,AllowAnonymousDataEntry,AllowRegistration,SendEncounterDueNotifications");
            RawUpgradeUtils.AddFile(zipFile, "Portal.csv.dt", "ColumnName,ColumnSize,DataTypeName"
                + "\r\nGlobalId,16,uniqueidentifier"
                + "\r\nSiteGlobalId,16,uniqueidentifier"
                + "\r\nName,80,varchar"
                + "\r\nDescription,500,varchar"
                + "\r\nFqdn,255,varchar"
                + "\r\nCode,255,varchar"
                + "\r\nUserTypeId,4,int"
                + "\r\nPreferredUrlTypeId,4,int"
                + "\r\nAllowAnonymousDataEntry,1,bit"
                + "\r\nAllowRegistration,1,bit"
                + "\r\nSendEncounterDueNotifications,1,bit");
        }

        private static void AddPortalPage(ZipFile zipFile)
        {
            // ParentPortalPageGlobalId points back into this same table, and Template and
            // ConsolidatedTemplate use the int.MaxValue size.
            RawUpgradeUtils.AddFile(zipFile, "PortalPage.csv", "GlobalId,PortalGlobalId,ParentPortalPageGlobalId,BrowserTypeId,IsLoginPage,IsSecure,HasDataEntryForm,Name,Path,Description,Title,Template,ConsolidatedTitle,ConsolidatedTemplate");
            RawUpgradeUtils.AddFile(zipFile, "PortalPage.csv.dt", "ColumnName,ColumnSize,DataTypeName"
                + "\r\nGlobalId,16,uniqueidentifier"
                + "\r\nPortalGlobalId,16,uniqueidentifier"
                + "\r\nParentPortalPageGlobalId,16,uniqueidentifier"
                + "\r\nBrowserTypeId,4,int"
                + "\r\nIsLoginPage,1,bit"
                + "\r\nIsSecure,1,bit"
                + "\r\nHasDataEntryForm,1,bit"
                + "\r\nName,80,varchar"
                + "\r\nPath,250,varchar"
                + "\r\nDescription,500,varchar"
                + "\r\nTitle,80,varchar"
                + "\r\nTemplate,2147483647,varchar"
                + "\r\nConsolidatedTitle,80,varchar"
                + "\r\nConsolidatedTemplate,2147483647,varchar");
        }

        private static void AddPortalPageReference(ZipFile zipFile)
        {
            // Rows pair a page with the page it references, by both id and name.
            RawUpgradeUtils.AddFile(zipFile, "PortalPageReference.csv", "PortalPageGlobalId,ReferencedPortalPageGlobalId,ReferencedPortalPageName");
            RawUpgradeUtils.AddFile(zipFile, "PortalPageReference.csv.dt", "ColumnName,ColumnSize,DataTypeName"
                + "\r\nPortalPageGlobalId,16,uniqueidentifier"
                + "\r\nReferencedPortalPageGlobalId,16,uniqueidentifier"
                + "\r\nReferencedPortalPageName,80,varchar");
        }

        private static void AddPortalPageBrokenReference(ZipFile zipFile)
        {
            // RowIndex is an int column alongside the page id and the referenced name.
            RawUpgradeUtils.AddFile(zipFile, "PortalPageBrokenReference.csv", "PortalPageGlobalId,RowIndex,ReferencedPortalPageName");
            RawUpgradeUtils.AddFile(zipFile, "PortalPageBrokenReference.csv.dt", "ColumnName,ColumnSize,DataTypeName"
                + "\r\nPortalPageGlobalId,16,uniqueidentifier"
                + "\r\nRowIndex,4,int"
                + "\r\nReferencedPortalPageName,80,varchar");
        }

        private static void AddDefaultPortal(ZipFile zipFile)
        {
            // Single-column table holding only a PortalGlobalId.
            RawUpgradeUtils.AddFile(zipFile, "DefaultPortal.csv", "PortalGlobalId");
            RawUpgradeUtils.AddFile(zipFile, "DefaultPortal.csv.dt", "ColumnName,ColumnSize,DataTypeName"
                + "\r\nPortalGlobalId,16,uniqueidentifier");
        }
    }
}
