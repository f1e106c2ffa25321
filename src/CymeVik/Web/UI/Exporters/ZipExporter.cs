/*
 * Wraps another exporter so its output is delivered as a password-capable zip named after the data
 * set. SAS zip exports are handed back to Exporter, which builds the zip itself; every other type
 * is exported to a temporary file that is then packed into a new temporary zip.
 */
#region

using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Utils;


#endregion

namespace CymeVik.Web.UI.Exporters
{
    public class ZipExporter : IExporter
    {
        private readonly IExporter _exporter;
        private readonly string _password;

        public ZipExporter(IExporter exporter, string password)
        {
            _exporter = exporter;
            _password = password;
        }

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

        public FileStream ExportToFile()
        {
            //For sas zip export we need to pass a zip output stream not the generated
            //data
            if(OutputType == OutputFileTypeEnum.SasZip)
                return ((Exporter) _exporter).ExportToFileForSasZip(_password);

            FileStream fileStream = _exporter.ExportToFile();

            //Now write the exported file to a Zip output stream
            string zipFileName = FileUtils.GetTemporaryFileName(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);

            // FileMode.CreateNew fails if the file already exists; the using block disposes the
            // zip stream before the inner file stream is disposed and the zip is reopened as
            // temporary.
            using (ZipOutputStream zipOutputStream = ZipUtils.CreateZipOutputStream(new FileStream(zipFileName, FileMode.CreateNew), _password))
            {
                // The entry takes the inner exporter's name, so Visits.csv ends up inside
                // Visits.zip.
                ZipUtils.AddFileToZip(zipOutputStream, fileStream, _exporter.FileName);
            }
            fileStream.Dispose();

            return FileUtils.MakeTemporary(zipFileName);
        }
    }
}
