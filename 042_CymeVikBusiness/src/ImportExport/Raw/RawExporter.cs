using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using CymeVik.Business.Config;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.ImportExport.Raw.Upgrades;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;
using System.Data;
using CymeVik.Data.Core;

namespace CymeVik.Business.ImportExport.Raw
{
	/// <summary>
	/// This class is used to export all the data within a database to a CSV files that are then used for import into another database.
	/// The calling code must take care of cleaning up the temporary zip file created.
	/// </summary>
	public class RawExporter
	{
		/// <summary>
		/// Stored procedure names are "dbo." + table + suffix, e.g. table "Variable" calls
		/// "dbo.VariableRawExport".
		/// </summary>
		public const string ExportStoredProcedureSuffix = "RawExport";

		public const string DataTypeColumnName = "ColumnName";
		public const string DataTypeColumnSize = "ColumnSize";
		public const string DataTypeDataTypeName = "DataTypeName";
		public const string ManifestFileName = "_manifest.xml";
		/// <summary>
		/// Every path added here is zipped. The order is the manifest first, then each table's
		/// ".csv.dt" followed by its ".csv".
		/// </summary>
		private readonly IList<string> _files = new List<string>();
		private readonly int _customerId;
		private readonly int _projectId;
		private readonly int _userId;
		private string _workingDirectory;
		

		public RawExporter( int userId, int customerId, int projectId )
		{
			_userId = userId;
			_customerId = customerId;
			_projectId = projectId;
		}

		/// <summary>
		/// Export all data for a cusomter and project to a temporary file.
		/// </summary>
		/// <param name="encryptData">True to encrypt contents of the zip file.</param>
		/// <returns>An open file stream on a random file name.</returns>
		public FileStream ExportToTempFile( bool encryptData )
		{
			string tempFile = FileUtils.GetTemporaryFileName(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);

			Export(tempFile, encryptData);
			
			var stream = FileUtils.MakeTemporary(tempFile);
			return stream;
		}

		/// <summary>
		/// Export all data for a cusomter and project to a zip file.
		/// </summary>
		/// <param name="fileName">The zip file name to export to.</param>
		/// <param name="encryptData">True to encrypt contents of the zip file.</param>
		/// <param name="tables">An optional list of tables to export instead of using the entire table set.</param>
		internal void Export( string fileName, bool encryptData, List<string> tables = null)
		{
			// A fresh directory for each call. The finally block deletes it, so the CSV files
			// exist only until they are zipped.
			_workingDirectory = FileUtils.CreateTemporaryDirectory(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);

			CreateManifest();

			// A null list exports every table in RawImportExportUtils.TableList, in that order,
			// working on a copy.
			List<string> tablesToExport = tables ?? new List<string>(RawImportExportUtils.TableList);
			int? subjectTemplateId = null;
			try
			{
				using(var context = new SqlContext())
				{
					// The subject view is recorded before any table is read. It is kept on success
					// and deleted only when a later step throws.
					subjectTemplateId = SubjectDAO.RecordSubjectView(context, _userId, _projectId, (int)SubjectViewTypes.AllSubjects );

					foreach( string tableName in tablesToExport )
					{
						CreateExportFile(context, tableName);
					}
				}
				
				// The zip is built after the SqlContext is disposed. A null password leaves the
				// contents unencrypted.
				CreateZipFile(fileName, encryptData ? RawImportExportUtils.GetProductionZipFilePassword() : null);
			}
			catch
			{
				if( subjectTemplateId.HasValue )
				{
					SubjectDAO.DeleteSubjectView(subjectTemplateId.Value);
				}
				throw;
			}
			finally
			{
				FileUtils.DeleteDirectoryIfExistsNoExceptions(_workingDirectory);
			}
		}

		private void CreateDataTypeFile( string filename, IDataReader reader )
		{
			// CreateNew throws if the file exists, which happens here only when a table name
			// appears twice in the list.
			using( var streamWriter = new StreamWriter(new FileStream(filename, FileMode.CreateNew)) )
			{
				var writer = new CsvWriter(streamWriter);
				
				writer.Write(DataTypeColumnName, true);
				writer.Write(DataTypeColumnSize, true);
				writer.Write(DataTypeDataTypeName, true);
				writer.WriteLine();

				// The schema table has one row per result column, in column order.
				foreach( DataRow row in reader.GetSchemaTable().Rows )
				{
					writer.Write(row[DataTypeColumnName].ToString(), true);
					writer.Write(row[DataTypeColumnSize].ToString(), true);
					writer.Write(row[DataTypeDataTypeName].ToString(), true);

					writer.WriteLine();
				}
			}

			_files.Add(filename);
		}

		private void CreateExportFile( SqlContext context, string tableName )
		{
			string fileName = Path.Combine(_workingDirectory, tableName + ".csv");
			
			SqlCommand cmd = SqlUtil.CreateSqlCommand( "dbo." + tableName + ExportStoredProcedureSuffix );
			
			cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", _customerId));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", _projectId));
			// 900 seconds.
			cmd.CommandTimeout = 900; // 15 minutes as some queries are extremely slow

			context.IntializeCommand(cmd);

			try
			{
				// Create one data file and one data type file for each table.
				using( SqlDataReader reader = cmd.ExecuteReader() )
				{
					// Schema metadata is taken before any rows are read; writing the data then
					// consumes the reader.
					CreateDataTypeFile(fileName + ".dt", reader);
					using( var streamWriter = new StreamWriter( new FileStream(fileName, FileMode.CreateNew)) )
					{
						var exporter = new DataReaderCsvExporter(streamWriter);
						exporter.Write(reader);
					}
					_files.Add(fileName);
				}
			}
			catch (Exception ex)
			{
				// Wraps the failure with the table name and keeps the original as the inner
				// exception.
				throw new Exception("Exception trying to create export file for table: " + tableName, ex);
			}
		}

		private void CreateManifest()
		{
			string manifestFileName = Path.Combine(_workingDirectory, ManifestFileName);

			var manifest = new RawManifest(RawExportVersion.CurrentVersion.VersionAsString);
			FileUtils.WriteNewFile(manifestFileName, manifest.ToXml());
			_files.Add(manifestFileName);
		}

		private void CreateZipFile( string zipFile, string password )
		{
			using( var stream = new FileStream(zipFile, FileMode.CreateNew) )
			{
				ZipUtils.ZipFiles(stream, password, _files);
			}
		}

	}
}
