/*
 * Exports one customer project's tables into a zip package. Export makes a temp working directory
 * and writes a manifest. For each table it runs the procedure named table plus "RawExport" and
 * writes the rows to a CSV, plus a .dt CSV of column types. Every written path is added to _files,
 * which the zip step packs. A subject view is recorded for the export and deleted again if any
 * later step fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using CymeVik.Business.Config;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.ImportExport.Raw.Upgrades;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;

namespace CymeVik.Business.ImportExport.Raw
{
    public class RawExporter
    {
        public const string ExportStoredProcedureSuffix = "RawExport";
        public const string DataTypeColumnName = "ColumnName";
        public const string DataTypeColumnSize = "ColumnSize";
        public const string DataTypeDataTypeName = "DataTypeName";
        public const string ManifestFileName = "_manifest.xml";

        private readonly int _customerId;
        private readonly int _projectId;
        private readonly int _userId;
        /// <summary>
        /// Paths of the files written to the working directory, in write order; the zip step packs
        /// exactly this list, so a file not added here is left out.
        /// </summary>
        private readonly IList<string> _files = new List<string>();
        private string _workingDirectory;

        public RawExporter(int userId, int customerId, int projectId)
        {
            _userId = userId;
            _customerId = customerId;
            _projectId = projectId;
        }

        /// <summary>
        /// Writes the package to a uniquely named .zip in the configured temp directory, then hands
        /// it back through MakeTemporary as a FileStream.
        /// </summary>
        public FileStream ExportToTempFile(bool encryptData)
        {
            var fileName = FileUtils.GetTemporaryFileName(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory, ".zip");
            Export(fileName, encryptData);
            return FileUtils.MakeTemporary(fileName);
        }

        /// <param name="encryptData">
        /// Encrypt export package with the production zip password.
        /// </param>
        internal void Export(string fileName, bool encryptData, List<string> tables = null)
        {
            _workingDirectory = FileUtils.CreateTemporaryDirectory(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
            CreateManifest();
            // A null list means every table in RawImportExportUtils.TableList is exported, using a
            // copy of that list.
            var tablesToBackup = tables ?? new List<string>(RawImportExportUtils.TableList);
            int? subjectViewId = null;
            try
            {
                using (var context = new SqlContext())
                {
                    // The export is recorded as a subject view before any table is read, so the
                    // catch below can remove that record if a later step throws.
                    subjectViewId = SubjectDAO.RecordSubjectView(context, _userId, _projectId, null, SubjectViewType.RawExport);
                    foreach (var table in tablesToBackup)
                    {
                        CreateExportFile(context, table);
                    }
                }
                // Zipping runs only after every table file is written and the SqlContext is
                // disposed.
                CreateZipFile(fileName, encryptData ? RawImportExportUtils.GetProductionZipFilePassword() : null);
            }
            catch
            {
                // Stays null when RecordSubjectView itself threw, leaving nothing to delete.
                if (subjectViewId != null)
                {
                    SubjectDAO.DeleteSubjectView(subjectViewId.Value);
                }
                throw;
            }
            finally
            {
                FileUtils.DeleteDirectoryIfExistsNoExceptions(_workingDirectory);
            }
        }

        private void CreateDataTypeFile(string filename, IDataReader reader)
        {
            using (var s = new StreamWriter(new FileStream(filename, FileMode.CreateNew)))
            {
                var csv = new CsvWriter(s);
                csv.Write(DataTypeColumnName, doNotQuote: false);
                csv.Write(DataTypeColumnSize, doNotQuote: false);
                csv.Write(DataTypeDataTypeName, doNotQuote: false);
                csv.WriteLine();
                // GetSchemaTable yields one row per result column, so the .dt file lists each
                // column's name, size and type in result order.
                foreach (System.Data.DataRow r in reader.GetSchemaTable().Rows)
                {
                    csv.Write(r[DataTypeColumnName].ToString(), doNotQuote: false);
                    csv.Write(r[DataTypeColumnSize].ToString(), doNotQuote: false);
                    csv.Write(r[DataTypeDataTypeName].ToString(), doNotQuote: false);
                    csv.WriteLine();
                }
            }
            _files.Add(filename);
        }

        private void CreateExportFile(SqlContext context, string tableName)
        {
            var exportFile = Path.Combine(_workingDirectory, tableName + ".csv");
            var exportCommand = SqlUtil.CreateSqlCommand(string.Format("dbo.{0}{1}", tableName, ExportStoredProcedureSuffix));
            exportCommand.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", _customerId, false));
            exportCommand.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", _projectId, false));
            // 15 * 60 = 900 seconds allowed per table procedure.
            exportCommand.CommandTimeout = 15 * 60;
            context.InitializeCommand(exportCommand);
            try
            {
                using (var reader = exportCommand.ExecuteReader())
                {
                    // The schema is taken from the open reader before any rows are read; the file
                    // is named next to the CSV, e.g. Document.csv.dt.
                    CreateDataTypeFile(exportFile + ".dt", reader);
                    using (var s = new StreamWriter(new FileStream(exportFile, FileMode.CreateNew)))
                    {
                        // The Document table gets its own exporter, and every other table uses the
                        // generic one.
                        var exporter = tableName == "Document" ? new DataReaderCsvExporterForDocuments(s) : new DataReaderCsvExporter(s);
                        exporter.Write(reader);
                    }
                    _files.Add(exportFile);
                }
            }
            catch (Exception e)
            {
                // Adds the table name to the failure; Export's catch then deletes the subject view
                // and rethrows.
                throw new Exception("Exception trying to create export file for table: " + tableName, e);
            }
        }

        private void CreateManifest()
        {
            var fileName = Path.Combine(_workingDirectory, ManifestFileName);
            var manifest = new RawManifest(RawExportVersion.CurrentVersion.VersionAsString);
            FileUtils.WriteNewFile(fileName, manifest.ToXml());
            _files.Add(fileName);
        }

        private void CreateZipFile(string zipFile, string password)
        {
            using (var f = new FileStream(zipFile, FileMode.CreateNew))
            {
                // FileMode.CreateNew throws if the target zip already exists instead of
                // overwriting it.
                ZipUtils.ZipFiles(f, password, _files);
            }
        }
    }
}
