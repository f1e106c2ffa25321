/*
 * Upgrades a raw export zip in place by rewriting its CSV data files and their .csv.dt schema
 * files. Upgrade runs each table step in a fixed order, and most steps pair a schema change with a
 * matching data change through RawUpgradeUtils. The Document/Subject step instead streams whole
 * CSV files through CsvReader and CsvWriter into a MemoryStream and swaps each result back into
 * the archive. It first collects the subject ids found on documents and gives any such subject
 * without a user a generated phantom user. The resulting subject-to-user map then fills the new
 * Document.UserGlobalId column, and only after that is SubjectGlobalId dropped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class UpgradeTo3Point7Point05
	{
		/// <summary>
		/// Order matters here. ChangeFieldsInSubjectTable must add the UserIsPhantom column before
		/// ChangeDocumentTable rewrites Subject.csv, because phantom values are written only into
		/// headers that already exist, so without it the phantom flag would not be written.
		/// </summary>
		public static void Upgrade(ZipFile zipFile)
		{
			ChangeProjectFields(zipFile);
            ChangeFieldsInSubjectTable(zipFile);
            ChangeDocumentTable(zipFile);
            // Runs after UserIsPhantom has been added as bit and replaces tinyint with bit in
            // Subject.csv.dt; only the schema file changes, and the data values are left as they
            // are.
            ChangeTinyIntToBitInSubjectTable(zipFile);
            
            RemoveExecutableTemplateFromReportTemplate(zipFile);
            AddTableUserDocumentAuditLog(zipFile);
            RemoveSubjectPhotoDataFromSubjectVariableAuditLog(zipFile);
            AddNewUserFields(zipFile);
		}

        /// <summary>
        /// Adds two Users columns; existing rows get IsServiceAccount 0 and an empty
        /// SessionTimeoutMinutes.
        /// </summary>
        private static void AddNewUserFields(ZipFile zipFile)
        {
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Users.csv.dt", "IsServiceAccount", "1", "bit");
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Users.csv.dt", "SessionTimeoutMinutes", "4", "int");

            RawUpgradeUtils.AddColumnOfData(zipFile, "Users.csv", "IsServiceAccount", "0");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Users.csv", "SessionTimeoutMinutes", "");
        }

        /// <summary>
        /// Creates UserDocumentAuditLog.csv with only a header line and no rows, plus its schema
        /// file listing the six columns with size and type.
        /// </summary>
        private static void AddTableUserDocumentAuditLog(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "UserDocumentAuditLog.csv", "ActionDate,ActionTaken,UserGlobalId,UpdateUserGlobalId,FileName,Contents");
            RawUpgradeUtils.AddFile(zipFile, "UserDocumentAuditLog.csv.dt", "ColumnName,ColumnSize,DataTypeName\nActionDate,8,datetime\nActionTaken,1,char\nUserGlobalId,16,uniqueidentifier\nUpdateUserGlobalId,16,uniqueidentifier\nFileName,80,varchar\nContents,2147483647,varbinary\n");
        }
        
        /// <summary>
        /// Replaces the document-to-subject link with a document-to-user link. UserGlobalId is
        /// added first so the rewrite has a column to fill. SubjectGlobalId is read twice, once to
        /// collect ids and once to map each row, and is deleted only at the end.
        /// </summary>
        private static void ChangeDocumentTable(ZipFile zipFile)
        {
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Document.csv.dt", "UserGlobalId", "16", "uniqueidentifier");
            // Every existing document starts with an empty UserGlobalId, and only rows that carry
            // a subject id are filled in later.
            RawUpgradeUtils.AddColumnOfData(zipFile, "Document.csv", "UserGlobalId", "");

            // Need to get a list of the Subject Global Ids that have photos
            var subjectGlobalIds = GetGlobalIdsForSubjectsWithPhotos(zipFile);

            // Need to loop through each of the subjects and see if they have a UserGlobalId
            var subjectToUserMap = SetUserDataOnSubjectWithPhotoButNoUserRecord(zipFile, subjectGlobalIds);

            // Need to loop through each of the Documents and add findthe UserGlobalId for the subject global id
            SetUserGlobalIdOnDocumentsForSubjectPhotos(zipFile, subjectToUserMap);

            // Remove SubjectGlobalId from the Document table
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Document.csv.dt", "SubjectGlobalId");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "Document.csv", "SubjectGlobalId");
        }

        /// <summary>
        /// Renames Name1 and Name2 in both the data header and the schema, then adds UserIsPhantom
        /// defaulting to 0; the phantom rewrite in ChangeDocumentTable depends on that column being
        /// present.
        /// </summary>
        private static void ChangeFieldsInSubjectTable(ZipFile zipFile)
        {
            // Change name1,name2 to FirstName, LastName
            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "Subject.csv", "Name1", "FirstName");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "Subject.csv.dt", "Name1", "FirstName");
            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "Subject.csv", "Name2", "LastName");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "Subject.csv.dt", "Name2", "LastName");

            // Add UserIsPhantom
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Subject.csv.dt", "UserIsPhantom", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Subject.csv", "UserIsPhantom", "0");
        }

        /// <summary>
        /// Renames AllowSubjectsToLogin and drops four Project columns. Each drop removes the
        /// schema entry and the data column together, so Project.csv and Project.csv.dt stay in
        /// step.
        /// </summary>
        private static void ChangeProjectFields(ZipFile zipFile)
        {
            // Change AllowSubjectsToLogin to SubjectAccessible
            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "Project.csv", "AllowSubjectsToLogin", "SubjectAccessible");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "Project.csv.dt", "AllowSubjectsToLogin", "SubjectAccessible");

            // EnableSubjectPortals
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "EnableSubjectPortals");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "EnableSubjectPortals");

            // IsCrossSectionalStudy
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "IsCrossSectionalStudy");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "IsCrossSectionalStudy");

            // IsDiagnosisInfoShown
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "IsDiagnosisInfoShown");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "IsDiagnosisInfoShown");

            // AllowSubjectsToTurnOffNotifications
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "AllowSubjectsToTurnOffNotifications");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "AllowSubjectsToTurnOffNotifications");
            
        }

        private static void ChangeTinyIntToBitInSubjectTable(ZipFile zipFile)
        {
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "Subject.csv.dt", "tinyint", "bit");
        }
        
        /// <summary>
        /// Builds the user fields written over a subject row that has no user. UserGlobalId,
        /// Username and Password each get a fresh random GUID, so every call yields a distinct
        /// user. Only keys that match a Subject.csv header are written, and the rest are ignored.
        /// </summary>
        private static IDictionary<string, string> CreatePhantomUserDataForSubject()
        {
            return new Dictionary<string, string>()
            {
                { "UserGlobalId", Guid.NewGuid().ToString()},
                { "Username", Guid.NewGuid().ToString()},
                { "UserTypeId", "2" },
                { "Password", Guid.NewGuid().ToString()},
                { "EmailAddress", "" },
                { "UserIsActive" ,"0"},
                { "UserIsDeleted", "0" },
                { "UserIsPhantom", "1"},
                { "UserIsVerified", "0" },
                { "LastLoginDate", "" },
                { "LastPasswordChangeDate", "2019-10-01" },
                { "CreateDate", "2019-10-01" }
            };
        }

        /// <summary>
        /// Collects the SubjectGlobalId of every Document row where it is non-empty. A subject with
        /// several documents appears several times, but the caller only uses Contains on this list,
        /// so duplicates do no harm.
        /// </summary>
        private static IList<string> GetGlobalIdsForSubjectsWithPhotos(ZipFile zipFile)
        {
            var subjectGlobalIds = new List<string>();

            using (var documentStream = ZipUtils.ExtractFile(zipFile, "Document.csv"))
            {
                var reader = new CsvReader(documentStream, true);
                while (reader.NextLine())
                {
                    var subjectGlobalId = reader["SubjectGlobalId"];
                    if (!String.IsNullOrEmpty(subjectGlobalId))
                    { 
                        subjectGlobalIds.Add(subjectGlobalId);
                    }
                }
            }
            
            return subjectGlobalIds;
        }

        /// <summary>
        /// Drops ExecutableTemplate from ReportDefinition, removing the schema entry and the data
        /// column together.
        /// </summary>
        private static void RemoveExecutableTemplateFromReportTemplate(ZipFile zipFile)
        {
            // Remove Executable Template from ReportTemplate
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "ReportDefinition.csv.dt", "ExecutableTemplate");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "ReportDefinition.csv", "ExecutableTemplate");
        }

        /// <summary>
        /// Rewrites SubjectVariableAuditLog.csv without the rows whose SystemVariableId parses to
        /// -430. Rows with an empty id, a non-numeric id or any other number are copied unchanged.
        /// For example, "12", "" and "abc" are kept, while "-430" is dropped.
        /// </summary>
        private static void RemoveSubjectPhotoDataFromSubjectVariableAuditLog(ZipFile zipFile)
        {
            var outputMemoryStream = new MemoryStream();

            using (var outputStreamWriter = new StreamWriter(outputMemoryStream))
            {
                // Write the headers.
                var outputCsvWrite = new CsvWriter(outputStreamWriter);
                using (var documentStream = ZipUtils.ExtractFile(zipFile, "SubjectVariableAuditLog.csv"))
                {
                    var csvReader = new CsvReader(documentStream, true);
                    foreach (var header in csvReader.Header.Keys)
                    {
                        outputCsvWrite.Write(header);                        
                    }
                    outputCsvWrite.WriteLine();

                    while (csvReader.NextLine())
                    {
                        var systemVariableIdString = csvReader["SystemVariableId"];
                        int systemVariableId;
                        if (String.IsNullOrEmpty(systemVariableIdString) || !(Int32.TryParse(systemVariableIdString, out systemVariableId) && systemVariableId == -430))
                        {
                            foreach (var header in csvReader.Header.Keys)
                            {
                                var value = csvReader[header];
                                outputCsvWrite.Write(value, false);
                            }
                            outputCsvWrite.WriteLine();   
                        }
                    }
                }

                // Flush moves the writer's buffered text into the MemoryStream, and rewinding lets
                // the zip read it from the start. The file is replaced inside the using block
                // because disposing the StreamWriter also closes the MemoryStream.
                outputStreamWriter.Flush();
                outputMemoryStream.Position = 0;

                var dataSource = new InMemoryZipDataSource(outputMemoryStream);
                RawUpgradeUtils.AddOrReplaceFileInZip(zipFile, "SubjectVariableAuditLog.csv", dataSource);
            }
        }

        /// <summary>
        /// Rewrites Subject.csv so that each subject referenced by a document has a user, and
        /// returns a map from subject GlobalId to user GlobalId. Subjects that already have a
        /// UserGlobalId keep it, and those without one get phantom user fields. When no document
        /// has a subject id, it returns null and leaves Subject.csv untouched; the caller then
        /// never reads the map, because no Document row has an id to look up.
        /// </summary>
        private static IDictionary<string, string> SetUserDataOnSubjectWithPhotoButNoUserRecord(ZipFile zipFile, IList<string> subjectGlobalIds)
        {
            if (subjectGlobalIds.Count == 0)
            {
                return null;
            }

            var outputMemoryStream = new MemoryStream();

            var subjectGlobalIdToUserGlobalId = new Dictionary<string, string>();
            using (var outputStreamWriter = new StreamWriter(outputMemoryStream))
            {
                // Write the headers.
                var outputCsvWrite = new CsvWriter(outputStreamWriter);
                using (var documentStream = ZipUtils.ExtractFile(zipFile, "Subject.csv"))
                {

                    var csvReader = new CsvReader(documentStream, true);
                    foreach (var header in csvReader.Header.Keys)
                    {
                        outputCsvWrite.Write(header);
                    }
                    outputCsvWrite.WriteLine();

                    while (csvReader.NextLine())
                    {
                        var isPhantom = false;
                        IDictionary<string, string> phantomData = null;
                        var subjectGlobalId = csvReader["GlobalId"];

                        if (subjectGlobalIds.Contains(subjectGlobalId))
                        {
                            var userGlobalId = csvReader["UserGlobalId"];
                            if (String.IsNullOrEmpty(userGlobalId))
                            {
                                isPhantom = true;
                                phantomData = CreatePhantomUserDataForSubject();
                                userGlobalId = phantomData["UserGlobalId"];
                            }

                            // Add throws on a second row with the same GlobalId, so subject
                            // GlobalIds must be unique in Subject.csv. For example, subject S1
                            // with an empty UserGlobalId gets phantom id G, and S1 maps to G.
                            subjectGlobalIdToUserGlobalId.Add(subjectGlobalId, userGlobalId);

                        }

                        

                        foreach (var header in csvReader.Header.Keys)
                        {
                            // For a phantom row, headers found in phantomData take the generated
                            // value, including UserIsPhantom set to 1; every other column keeps
                            // the row's original value.
                            if (isPhantom && phantomData.ContainsKey(header))
                            {
                                var phantomDataValue = phantomData[header];
                                outputCsvWrite.Write(phantomDataValue, false);
                            }
                            else
                            {
                                var value = csvReader[header];
                                outputCsvWrite.Write(value, false);
                            }
                        }
                        outputCsvWrite.WriteLine();                        
                    }
                }
                
                outputStreamWriter.Flush();
                outputMemoryStream.Position = 0;

                var dataSource = new InMemoryZipDataSource(outputMemoryStream);
                RawUpgradeUtils.AddOrReplaceFileInZip(zipFile, "Subject.csv", dataSource);
            }

            return subjectGlobalIdToUserGlobalId;
        }
        

        /// <summary>
        /// Fills Document.UserGlobalId from the subject-to-user map. Rows without a subject id keep
        /// their existing value. A subject id missing from the map throws and stops the upgrade;
        /// this happens when a document names a subject that is absent from Subject.csv. For
        /// example, a row with SubjectGlobalId S1, given a map entry from S1 to G, is written with
        /// UserGlobalId G.
        /// </summary>
        private static void SetUserGlobalIdOnDocumentsForSubjectPhotos(ZipFile zipFile, IDictionary<string, string> map)
        {
            var outputMemoryStream = new MemoryStream();

            using (var outputStreamWriter = new StreamWriter(outputMemoryStream))
            {
                // Write the headers.
                var outputCsvWrite = new CsvWriter(outputStreamWriter);
                using (var documentStream = ZipUtils.ExtractFile(zipFile, "Document.csv"))
                {
                    var csvReader = new CsvReader(documentStream, true);
                    foreach (var header in csvReader.Header.Keys)
                    {
                        outputCsvWrite.Write(header);
                    }
                    outputCsvWrite.WriteLine();

                    while (csvReader.NextLine())
                    {

						var subjectGlobalId = csvReader["SubjectGlobalId"];

						String userGlobalId = null;
						if (!String.IsNullOrEmpty(subjectGlobalId))
						{
							if (!map.TryGetValue(subjectGlobalId, out userGlobalId))
							{
								throw new Exception($"Document has Subject Global Id ${subjectGlobalId} that does not exist in the user");
							}
						}
	
                        foreach (var header in csvReader.Header.Keys)
                        {
                            // The header match ignores case, so a UserGlobalId header in any
                            // casing gets the mapped value.
                            if (userGlobalId != null && String.Equals(header, "UserGlobalId", StringComparison.OrdinalIgnoreCase))
                            {
                                outputCsvWrite.Write(userGlobalId, false);
                            }
                            else
                            {
                                var value = csvReader[header];
                                outputCsvWrite.Write(value, false);
                            }
                        }
                        outputCsvWrite.WriteLine();
                    }
                    
                    // Unlike the other rewrites, Document.csv is replaced while the extracted
                    // source stream is still open, after all of its rows have been read.
                    outputStreamWriter.Flush();
                    outputMemoryStream.Position = 0;

                    var dataSource = new InMemoryZipDataSource(outputMemoryStream);
                    RawUpgradeUtils.AddOrReplaceFileInZip(zipFile, "Document.csv", dataSource);
                }
            }

        }

    }
}
