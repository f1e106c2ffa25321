/*
 * Reshapes the tables inside a raw export zip in place. Each table is a CSV entry with a companion
 * .csv.dt entry that lists ColumnName, ColumnSize and DataTypeName on each row. Upgrade runs a
 * fixed sequence of steps that add columns with a value for existing data, drop columns, rename
 * headers and files, create tables holding only a header row, and move the project's email
 * settings into a new EmailTemplate table. Every step works through RawUpgradeUtils on the ZipFile
 * passed in.
 */
using System;
using System.Globalization;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Core.Csv;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
	public static class UpgradeTo3Point3
	{

		#region Constants

		/// <summary>
		/// Column definitions for the new EmailTemplate table. The names and their order match the
		/// header row written in RemoveEmailTemplatesFromProjectAndPutInTheirOwnFile.
		/// </summary>
		const string EmailTemplateDtFileData =
			"ColumnName,ColumnSize,DataTypeName\r\nGlobalId,16,uniqueidentifier\r\nPortalGlobalId,16,uniqueidentifier\r\nName,80,varchar\r\nEmailTemplateTypeId,4,int\r\nSentFrom,500,varchar" +
				"\r\nSubject,1000,varchar\r\nBody,2147483647,varchar\r\n";

		#endregion


		#region Public methods

		/// <summary>
		/// The email step reads the Project.csv email columns in the same call that removes them.
		/// No earlier step may drop those columns.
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

		#endregion

		
		#region Private methods

		/// <summary>
		/// Each added column is a pair of calls. The definition (name, size, type) goes into the
		/// .dt file, and the same name goes into the data file with the value given for existing
		/// rows. Both calls must use the same name, or the table and its definition disagree.
		/// </summary>
		static void AddNewFieldsToProject(ZipFile zipFile)
		{
			RawUpgradeUtils.AddColumnDefintion(zipFile, "Project.csv.dt", "DoubleDataEnterAllSubjects", "1", "bit");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "DoubleDataEnterAllSubjects", "FALSE");

			RawUpgradeUtils.AddColumnDefintion(zipFile, "Project.csv.dt", "SubjectSequence", "4", "int");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "SubjectSequence", "0");
		}

		/// <summary>
		/// Removal also touches both files, so the .dt list and the CSV header stay in step.
		/// </summary>
		static void RemoveFieldsFromProject(ZipFile zipFile)
		{
			RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "AllowSubjectsToEditPastForms");
			RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "AllowSubjectsToEditPastForms");

			RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "AllowSubjectsAccessToFormHistory");
			RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "AllowSubjectsAccessToFormHistory");
		}

		/// <summary>
		/// Existing encounters get a fixed timestamp as CreateDate. LastAllowableSubjectEditTime is
		/// given an empty string, so it stays blank.
		/// </summary>
		static void AddNewFieldsToEncounter(ZipFile zipFile)
		{
			RawUpgradeUtils.AddColumnDefintion(zipFile, "Encounter.csv.dt", "CreateDate", "8", "datetime");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Encounter.csv", "CreateDate", "2013-01-01 00:00:00");

			RawUpgradeUtils.AddColumnDefintion(zipFile, "Encounter.csv.dt", "LastAllowableSubjectEditTime", "8", "datetime");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Encounter.csv", "LastAllowableSubjectEditTime", "");
		}

		/// <summary>
		/// Replaces AllowSubjectsToCreate with a set of subject settings. The values given for
		/// existing intervals are FALSE and TRUE for the two flags, and 15, 24 and 168 for the
		/// create days, edit hours and view hours. The rule ids are left blank for create and edit
		/// but set to 1 for view.
		/// </summary>
		static void AddAndRemoveFieldsInInterval(ZipFile zipFile)
		{
			RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Interval.csv.dt", "AllowSubjectsToCreate");
			RawUpgradeUtils.RemoveColumnOfData(zipFile, "Interval.csv", "AllowSubjectsToCreate");

			RawUpgradeUtils.AddColumnDefintion(zipFile, "Interval.csv.dt", "ForAnonymousDataEntry", "1", "bit");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Interval.csv", "ForAnonymousDataEntry", "FALSE");

			RawUpgradeUtils.AddColumnDefintion(zipFile, "Interval.csv.dt", "SendEncounterDueNotifications", "1", "bit");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Interval.csv", "SendEncounterDueNotifications", "TRUE");

			RawUpgradeUtils.AddColumnDefintion(zipFile, "Interval.csv.dt", "EncounterSubjectCreateDays", "4", "int");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Interval.csv", "EncounterSubjectCreateDays", "15");

			RawUpgradeUtils.AddColumnDefintion(zipFile, "Interval.csv.dt", "EncounterSubjectCreateRuleId", "4", "int");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Interval.csv", "EncounterSubjectCreateRuleId", "");

			RawUpgradeUtils.AddColumnDefintion(zipFile, "Interval.csv.dt", "EncounterSubjectEditHours", "4", "int");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Interval.csv", "EncounterSubjectEditHours", "24");

			RawUpgradeUtils.AddColumnDefintion(zipFile, "Interval.csv.dt", "EncounterSubjectEditRuleId", "4", "int");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Interval.csv", "EncounterSubjectEditRuleId", "");

			RawUpgradeUtils.AddColumnDefintion(zipFile, "Interval.csv.dt", "EncounterSubjectViewHours", "4", "int");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Interval.csv", "EncounterSubjectViewHours", "168");

			RawUpgradeUtils.AddColumnDefintion(zipFile, "Interval.csv.dt", "EncounterSubjectViewRuleId", "4", "int");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Interval.csv", "EncounterSubjectViewRuleId", "1");
		}

		/// <summary>
		/// Site gets the same SubjectSequence column as Project: an int of size 4, with 0 for
		/// existing rows.
		/// </summary>
		static void AddNewFieldsToSite(ZipFile zipFile)
		{
			RawUpgradeUtils.AddColumnDefintion(zipFile, "Site.csv.dt", "SubjectSequence", "4", "int");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Site.csv", "SubjectSequence", "0");
		}

		/// <summary>
		/// Existing subjects get TRUE for UserIsVerified, matching the TRUE that Users.csv gets for
		/// IsVerified.
		/// </summary>
		static void AddNewFieldsToSubject(ZipFile zipFile)
		{
			RawUpgradeUtils.AddColumnDefintion(zipFile, "Subject.csv.dt", "UserIsVerified", "1", "bit");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Subject.csv", "UserIsVerified", "TRUE");
		}

		static void AddNewFieldsToUsers(ZipFile zipFile)
		{
			RawUpgradeUtils.AddColumnDefintion(zipFile, "Users.csv.dt", "IsVerified", "1", "bit");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Users.csv", "IsVerified", "TRUE");
		}

		/// <summary>
		/// Existing variables get TRUE for SubjectSearchParameter.
		/// </summary>
		static void AddNewFieldsToVariable(ZipFile zipFile)
		{
			RawUpgradeUtils.AddColumnDefintion(zipFile, "Variable.csv.dt", "SubjectSearchParameter", "1", "bit");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Variable.csv", "SubjectSearchParameter", "TRUE");
		}

		/// <summary>
		/// A rename takes two calls. In the data file only the header row is changed. The .dt file
		/// holds column names as row values rather than as a header, so it goes through
		/// ChangeAllInMemory. Users and Subject both carry the column, so both are renamed.
		/// </summary>
		static void ChangeLoginNameToUsername(ZipFile zipFile)
		{
			RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "Users.csv", "LoginName", "Username");
			RawUpgradeUtils.ChangeAllInMemory(zipFile, "Users.csv.dt", "LoginName", "Username");

			RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "Subject.csv", "LoginName", "Username");
			RawUpgradeUtils.ChangeAllInMemory(zipFile, "Subject.csv.dt", "LoginName", "Username");
		}

		static void ChangeEmailToEmailAddress(ZipFile zipFile)
		{
			RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "Users.csv", "Email", "EmailAddress");
			RawUpgradeUtils.ChangeAllInMemory(zipFile, "Users.csv.dt", "Email", "EmailAddress");

			RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "Subject.csv", "Email", "EmailAddress");
			RawUpgradeUtils.ChangeAllInMemory(zipFile, "Subject.csv.dt", "Email", "EmailAddress");
		}

		/// <summary>
		/// The deleted-subjects table carries the same column and is renamed with it, so both
		/// tables keep one shape.
		/// </summary>
		static void ChangeSubjectTreatmentCodeToRandomizationId(ZipFile zipFile)
		{
			RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "ProjectSubject.csv", "SubjectTreatmentCode", "RandomizationId");
			RawUpgradeUtils.ChangeAllInMemory(zipFile, "ProjectSubject.csv.dt", "SubjectTreatmentCode", "RandomizationId");

			RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "ProjectSubjectDeleted.csv", "SubjectTreatmentCode", "RandomizationId");
			RawUpgradeUtils.ChangeAllInMemory(zipFile, "ProjectSubjectDeleted.csv.dt", "SubjectTreatmentCode", "RandomizationId");
		}

		/// <summary>
		/// Both entries of the table are renamed. Renaming only one would separate the data from
		/// its definition.
		/// </summary>
		static void ChangeTablePrognosticFactorToStratificationFactor(ZipFile zipFile)
		{
			RawUpgradeUtils.ChangeFileName(zipFile, "PrognosticFactor.csv", "StratificationFactor.csv");
			RawUpgradeUtils.ChangeFileName(zipFile, "PrognosticFactor.csv.dt", "StratificationFactor.csv.dt");
		}

		static void AddProjectSubjectVariableValueDoubleTables(ZipFile zipFile)
		{
			AddProjectSubjectVariableValueDoubleTable(zipFile);
			AddProjectSubjectVariableValueDoubleAuditTable(zipFile);
		}

		/// <summary>
		/// All five portal tables are created with a header row and no data.
		/// </summary>
		static void AddPortalTables(ZipFile zipFile)
		{
			AddPortal(zipFile);
			AddDefaultPortal(zipFile);
			AddPortalPage(zipFile);
			AddPortalPageReference(zipFile);
			AddPortalPageBrokenReference(zipFile);
		}

		/// <summary>
		/// The definitions are removed first, then the data columns. The values from the eight
		/// removed columns end up in two EmailTemplate rows.
		/// </summary>
		static void RemoveEmailTemplatesFromProjectAndPutInTheirOwnFile(ZipFile zipFile)
		{
			RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "NotificationEmailTo");
			RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "NotificationEmailFrom");
			RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "NotificationEmailSubject");
			RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "NotificationEmailBody");
			RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "WelcomeEmailTo");
			RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "WelcomeEmailFrom");
			RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "WelcomeEmailSubject");
			RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "WelcomeEmailBody");

			RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "NotificationEmailTo");
			// RemoveColumnOfData returns the removed values, and these are kept for the From,
			// Subject and Body fields. The two To columns are dropped without keeping their
			// values, and EmailTemplate has no column for them.
			var notificationEmailFromColumn = RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "NotificationEmailFrom");
			var notificationEmailSubjectColumn = RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "NotificationEmailSubject");
			var notificationEmailBodyColumn = RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "NotificationEmailBody");
			RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "WelcomeEmailTo");
			var welcomeEmailFromColumn = RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "WelcomeEmailFrom");
			var welcomeEmailSubjectColumn = RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "WelcomeEmailSubject");
			var welcomeEmailBodyColumn = RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "WelcomeEmailBody");

			// The definition file comes from the constant, while the data file is built below with
			// a CsvWriter.
			RawUpgradeUtils.AddFile(zipFile, "EmailTemplate.csv.dt", EmailTemplateDtFileData);

			// AddFile is called inside both using blocks, so the MemoryStream is still open when
			// it is read.
			using (var ms = new MemoryStream())
			using (var sw = new StreamWriter(ms))
			{
				var csvWriter = new CsvWriter(sw);

				csvWriter.Write("GlobalId");
				csvWriter.Write("PortalGlobalId");
				csvWriter.Write("Name");
				csvWriter.Write("EmailTemplateTypeId");
				csvWriter.Write("SentFrom");
				csvWriter.Write("Subject");
				csvWriter.Write("Body");
				csvWriter.WriteLine();

				// A fresh Guid is made for each row, so two runs on the same input give different
				// GlobalIds.
				csvWriter.Write(Guid.NewGuid().ToString());
				// null is passed for PortalGlobalId, so no portal id is supplied for these rows.
				csvWriter.Write(null);
				csvWriter.Write("Encounter Due");
				// Invariant culture keeps the type id text the same on any server culture. This
				// row pairs id 2 with "Encounter Due"; the Welcome row below pairs id 1.
				csvWriter.Write(2.ToString(CultureInfo.InvariantCulture));
				// Only element 0 of each removed column is copied into the template row.
				csvWriter.Write(notificationEmailFromColumn[0]);
				csvWriter.Write(notificationEmailSubjectColumn[0]);
				csvWriter.Write(notificationEmailBodyColumn[0]);
				csvWriter.WriteLine();

				csvWriter.Write(Guid.NewGuid().ToString());
				csvWriter.Write(null);
				csvWriter.Write("Welcome");
				csvWriter.Write(1.ToString(CultureInfo.InvariantCulture));
				csvWriter.Write(welcomeEmailFromColumn[0]);
				csvWriter.Write(welcomeEmailSubjectColumn[0]);
				csvWriter.Write(welcomeEmailBodyColumn[0]);
				csvWriter.WriteLine();

				// Flushes the StreamWriter's buffer into the MemoryStream; without it, text
				// written so far could be missing when AddFile reads.
				sw.Flush();

				// Rewinds so AddFile reads the CSV from its first byte rather than from the end,
				// where writing left it.
				ms.Position = 0;

				RawUpgradeUtils.AddFile(zipFile, "EmailTemplate.csv", ms);
			}
		}

		/// <summary>
		/// The new table gets a header-only CSV and a .dt file that lists the same four columns in
		/// the same order.
		/// </summary>
		static void AddProjectSubjectVariableValueDoubleTable(ZipFile zipFile)
		{
			RawUpgradeUtils.AddFile(zipFile, "ProjectSubjectVariableValueDouble.csv",
				"SubjectGlobalId,CurrentVariableGlobalId,VariableValue,Memo");

			RawUpgradeUtils.AddFile(zipFile, "ProjectSubjectVariableValueDouble.csv.dt",
				"ColumnName,ColumnSize,DataTypeName\r\nSubjectGlobalId,16,uniqueidentifier\r\nCurrentVariableGlobalId,16,uniqueidentifier\r\nVariableValue,256,varchar" +
					"\r\nMemo,2147483647,varchar");
		}

		/// <summary>
		/// Same pattern for the audit table, stored as ProjectSubjectVariableDoubleAuditLog. Its
		/// eleven header columns line up one for one with the .dt rows.
		/// </summary>
		static void AddProjectSubjectVariableValueDoubleAuditTable(ZipFile zipFile)
		{
			RawUpgradeUtils.AddFile(zipFile, "ProjectSubjectVariableDoubleAuditLog.csv",
				"ActionDate,ActionTaken,UserGlobalId,SubjectGlobalId,CurrentVariableGlobalId,SystemVariableId,OldValue,NewValue,ChangeReason,OldPickListValue,NewPickListValue");

			RawUpgradeUtils.AddFile(zipFile, "ProjectSubjectVariableDoubleAuditLog.csv.dt",
				"ColumnName,ColumnSize,DataTypeName\r\nActionDate,8,datetime\r\nActionTaken,1,char\r\nUserGlobalId,16,uniqueidentifier\r\nSubjectGlobalId,16,uniqueidentifier" +
					"\r\nCurrentVariableGlobalId,16,uniqueidentifier\r\nSystemVariableId,4,int\r\nOldValue,2147483647,varchar\r\nNewValue,2147483647,varchar" +
						"\r\nChangeReason,3000,varchar\r\nOldPickListValue,256,varchar\r\nNewPickListValue,256,varchar");
		}

		static void AddPortal(ZipFile zipFile)
		{
			// These header columns match the Portal.csv.dt column list that follows.
			RawUpgradeUtils.AddFile(zipFile, "Portal.csv", "GlobalId,SiteGlobalId,Name,Description,Fqdn,Code,UserTypeId,PreferredUrlTypeId,AllowAnonymousDataEntry,AllowRegistration,SendEncounterDueNotifications");

			RawUpgradeUtils.AddFile(zipFile, "Portal.csv.dt", "ColumnName,ColumnSize,DataTypeName\r\nGlobalId,16,uniqueidentifier\r\nSiteGlobalId,16,uniqueidentifier" +
				"\r\nName,80,varchar\r\nDescription,500,varchar\r\nFqdn,255,varchar\r\nCode,255,varchar\r\nUserTypeId,4,int\r\nPreferredUrlTypeId,4,int\r\nAllowAnonymousDataEntry,1,bit" +
				"\r\nAllowRegistration,1,bit\r\nSendEncounterDueNotifications,1,bit");
		}

		/// <summary>
		/// Fourteen columns, in the same order in the header and in the .dt file.
		/// </summary>
		static void AddPortalPage(ZipFile zipFile)
		{
			RawUpgradeUtils.AddFile(zipFile, "PortalPage.csv",
				"GlobalId,PortalGlobalId,ParentPortalPageGlobalId,BrowserTypeId,IsLoginPage,IsSecure,HasDataEntryForm,Name,Path,Description,Title,Template,ConsolidatedTitle,ConsolidatedTemplate");

			RawUpgradeUtils.AddFile(zipFile, "PortalPage.csv.dt", "ColumnName,ColumnSize,DataTypeName\r\nGlobalId,16,uniqueidentifier" +
				"\r\nPortalGlobalId,16,uniqueidentifier\r\nParentPortalPageGlobalId,16,uniqueidentifier\r\nBrowserTypeId,4,int\r\nIsLoginPage,1,bit\r\nIsSecure,1,bit\r\nHasDataEntryForm,1,bit" +
					"\r\nName,80,varchar\r\nPath,250,varchar\r\nDescription,500,varchar\r\nTitle,80,varchar\r\nTemplate,2147483647,varchar\r\nConsolidatedTitle,80,varchar" +
					"\r\nConsolidatedTemplate,2147483647,varchar");

		}

		/// <summary>
		/// Three columns, each matched by a .dt row. ReferencedPortalPageName is varchar of size
		/// 80, the same as PortalPage's Name.
		/// </summary>
		static void AddPortalPageReference(ZipFile zipFile)
		{
			RawUpgradeUtils.AddFile(zipFile, "PortalPageReference.csv", "PortalPageGlobalId,ReferencedPortalPageGlobalId,ReferencedPortalPageName");

			RawUpgradeUtils.AddFile(zipFile, "PortalPageReference.csv.dt", "ColumnName,ColumnSize,DataTypeName\r\nPortalPageGlobalId,16,uniqueidentifier" +
				"\r\nReferencedPortalPageGlobalId,16,uniqueidentifier\r\nReferencedPortalPageName,80,varchar");
		}

		/// <summary>
		/// Same shape as PortalPageReference, but with an int RowIndex in place of the referenced
		/// page id.
		/// </summary>
		static void AddPortalPageBrokenReference(ZipFile zipFile)
		{
			RawUpgradeUtils.AddFile(zipFile, "PortalPageBrokenReference.csv", "PortalPageGlobalId,RowIndex,ReferencedPortalPageName");

			RawUpgradeUtils.AddFile(zipFile, "PortalPageBrokenReference.csv.dt", "ColumnName,ColumnSize,DataTypeName\r\nPortalPageGlobalId,16,uniqueidentifier" +
				"\r\nRowIndex,4,int\r\nReferencedPortalPageName,80,varchar");
		}

		/// <summary>
		/// A single-column table of PortalGlobalId, created empty like the other portal tables.
		/// </summary>
		static void AddDefaultPortal(ZipFile zipFile)
		{
			RawUpgradeUtils.AddFile(zipFile, "DefaultPortal.csv", "PortalGlobalId");

			RawUpgradeUtils.AddFile(zipFile, "DefaultPortal.csv.dt", "ColumnName,ColumnSize,DataTypeName\r\nPortalGlobalId,16,uniqueidentifier");
		}
		
		#endregion
	}
}
