/*
 * Wraps another exporter to produce a zip file. For SasZip output it hands the password to
 * Exporter.ExportToFileForSasZip. Otherwise it exports the inner file, writes it into a new
 * password-protected temporary zip under the inner file name, disposes the inner stream and
 * returns the zip.
 */
using System.IO;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Exporters
{
	public class ZipExporter : IExporter
	{
		private readonly IExporter _exporter;
		private readonly string _password;

		public string DataSetName
		{
			get { return _exporter.DataSetName; }
		}

		public string FileName
		{
			get { return DataSetName + ".zip"; }
		}

		public OutputFileTypeEnum OutputType
		{
			get { return _exporter.OutputType; }
		}
		public ZipExporter(IExporter exporter, string password)
		{
			_exporter = exporter;
			_password = password;
		}

		public FileStream ExportToFile()
		{
			if (OutputType == OutputFileTypeEnum.SasZip)
			{
				// The inner exporter must be a concrete Exporter here, or the cast throws.
				var exporter = (Exporter)_exporter;
				return exporter.ExportToFileForSasZip(_password);
			}
			else
			{
				FileStream dataSetFile = _exporter.ExportToFile();
				string zipFileName = FileUtils.GetTemporaryFileName();

				// CreateNew throws if a file with this name already exists.
				FileStream zipStream = new FileStream(zipFileName, FileMode.CreateNew);

				using (var zipOut = ZipUtils.CreateZipOutputStream(zipStream, _password))
				{
					ZipUtils.AddFileToZip(zipOut, dataSetFile, _exporter.FileName);
				}
				dataSetFile.Dispose();

				return FileUtils.MakeTemporary(zipFileName);
			}
		}
	}
}
