/*
 * Builds a password-protected zip of raw CSV exports for one customer and project. Export makes a
 * temporary working directory and writes an XML manifest there. For each table it runs that
 * table's export stored procedure and writes a column-schema file and a data CSV. Each path is
 * added to _files, which CreateZipFile packs before the directory is deleted. ExportToTempFile
 * does the same into a temporary file name and returns a stream for it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Xml;
using CymeVik.Data.Core;

namespace CymeVik.Business.RawImportExport
{
    public class RawExporter
    {
        /// <summary>
        /// Appended to a table name to form the procedure name, so a table named Orders is read
        /// through dbo.OrdersRawExport.
        /// </summary>
        public const string ExportStoredProcedureSuffix = "RawExport";

        /// <summary>
        /// These names serve both as the headers of each .dt file and as the keys read from the
        /// reader's schema table.
        /// </summary>
        public const string DataTypeColumnName = "ColumnName";
        public const string DataTypeColumnSize = "ColumnSize";
        public const string DataTypeDataTypeName = "DataTypeName";
        public const string ManifestFileName = "_manifest.xml";

        /// <summary>
        /// Holds every file to zip in creation order, starting with the manifest; entries stay for
        /// the life of the instance.
        /// </summary>
        private readonly IList<string> _files = new List<string>();
        private readonly int _customerId;
        private readonly int _projectId;
        private string _workingDirectory;

        public RawExporter(int customerId, int projectId)
        {
            _customerId = customerId;
            _projectId = projectId;
        }

        public FileStream ExportToTempFile(Boolean configurationOnly = false)
        {
            string fileName = FileUtils.GetTemporaryFileName();
            Export(fileName, configurationOnly);
            return FileUtils.MakeTemporary(fileName);
        }

        public void Export(string fileName, Boolean configurationOnly, List<string> tables = null)
        {
            _workingDirectory = FileUtils.GetTemporaryDirectory();

            CreateManifest();

            // A caller-given list is used unchanged and configurationOnly is then ignored;
            // otherwise the configuration tables are copied into a new list so AddRange leaves the
            // shared constant untouched.
            var tablesToExport = tables ?? new List<string>(RawImportExportConstants.ConfigurationTables);
            if ((tables == null && !configurationOnly))
            {
                tablesToExport.AddRange(RawImportExportConstants.SubjectDataTables);
            }

            foreach (string tableName in tablesToExport)
            {
                CreateExportFile(tableName);
            }

            // The password comes from GetZipFilePassword given the target file name;
            // FileMode.CreateNew in CreateZipFile throws if that file already exists.
            CreateZipFile(fileName, RawImportExportConstants.GetZipFilePassword(fileName));

            FileUtils.DeleteDirectoryIfExists(_workingDirectory);
        }

        private void CreateDataTypeFile(string filename, IDataReader reader)
        {
            using (var streamWriter = new StreamWriter(new FileStream(filename, FileMode.CreateNew)))
            {
                var csvWriter = new CsvWriter(streamWriter);
                csvWriter.Write(DataTypeColumnName, true);
                csvWriter.Write(DataTypeColumnSize, true);
                csvWriter.Write(DataTypeDataTypeName, true);
                csvWriter.WriteLine();

                // GetSchemaTable describes the result columns without consuming rows, so the same
                // reader still yields all the data afterwards.
                foreach (DataRow row in reader.GetSchemaTable().Rows)
                {
                    csvWriter.Write(row[DataTypeColumnName].ToString(), true);
                    csvWriter.Write(row[DataTypeColumnSize].ToString(), true);
                    csvWriter.Write(row[DataTypeDataTypeName].ToString(), true);
                    csvWriter.WriteLine();
                }
            }
            _files.Add(filename);
        }

        private void CreateExportFile(string tableName)
        {
            string exportFile = Path.Combine(_workingDirectory, tableName + ".csv");

            // Both procedure parameters limit the export to this instance's customer and project.
            var cmd = SqlUtil.CreateSqlCommand("dbo." + tableName + ExportStoredProcedureSuffix);
            cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", _customerId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", _projectId));
            cmd.CommandTimeout = ApplicationContext.CymeVikDbSettings.LongQueryTimeoutSeconds;

            var connection = SqlConnectionFactory.Instance.Connection;
            cmd.Connection = connection;
            connection.Open();
            try
            {
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    // The schema file is written first, at the data file's path plus .dt, for
                    // example Orders.csv.dt.
                    CreateDataTypeFile(exportFile + ".dt", reader);

                    using (
                        var streamWriter = new StreamWriter(new FileStream(exportFile, FileMode.CreateNew)))
                    {
                        var databaseExporter = new DataReaderCsvExporter(streamWriter);
                        databaseExporter.Write(reader);
                    }
                    _files.Add(exportFile);
                }
            }
            finally
            {
                // This runs even if reading or file writing throws, after the reader's using block
                // has disposed it.
                connection.Close();
            }
        }

        private void CreateManifest()
        {
            string manifestFile = Path.Combine(_workingDirectory, ManifestFileName);
            // The manifest carries a fixed version string and is the first entry in _files.
            var manifest = new RawManifest("3.2.0802");
            FileUtils.WriteNewFile(manifestFile, manifest.ToXml());
            _files.Add(manifestFile);
        }

        private void CreateZipFile(string zipFile, string password)
        {
            using (var fileStream = new FileStream(zipFile, FileMode.CreateNew))
            {
                ZipUtils.ZipFiles(fileStream, password, _files);
            }
        }
    }
}
