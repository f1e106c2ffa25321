/*
 * Builds an export file for one data set in a chosen output format. The caller supplies metadata,
 * output type, project value, an optional filter and a user id. ExportToFile fetches cross-tab
 * data through DataSetManager with the dataset-management role and passes it to the exporter that
 * matches the type, falling back to HTML written to a temporary file. For SAS, SAS zip and SPSS
 * output, the export options on the passed-in metadata are changed before the fetch, and those
 * changes stay on that object after the call.
 */
using System.IO;
using System.Web;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.DataSets.Export.Exporter;
using CymeVik.Business.Managers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Service;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.ErrorReporting;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Exporters
{
    public class Exporter : IExporter
    {
        private readonly int? _filterId;
        private readonly OutputFileTypeEnum _outputType;
        private readonly ProjectValue _projectRoles;
        private readonly int _userId;
        private readonly DataSetExportMetaData _metaData;

        public Exporter(
            DataSetExportMetaData metaData,
            OutputFileTypeEnum outputType,
            ProjectValue projectRoles,
            int? filterId,
            int userId)
        {
            _filterId = filterId;
            _metaData = metaData;
            _outputType = outputType;
            _projectRoles = projectRoles;
            _userId = userId;
        }

        public string DataSetName
        {
            get { return _metaData.DataSet.DataSetName; }
        }

        public string FileName
        {
            get { return DataSetName + _outputType.Extension; }
        }

        public OutputFileTypeEnum OutputType
        {
            get { return _outputType; }
        }

        public FileStream ExportToFile()
        {
            // Columns use export names and categorical variables are exported without their text.
            // The options are set before the fetch, which receives the same metadata object.
            if (ExportTypeAllowsDataDefinition)
            {
                _metaData.ExportOptions.UseExportName = true;
                _metaData.ExportOptions.ShowTextForCategoricalVariables = false;
            }
            var exportData = DataSetManager.GetExportCrossTabData(_userId, _metaData, _projectRoles, _filterId, UserRoleEnum.DATASET_MANAGEMENT);

            // The output types are checked in turn. Any type that none of these branches matches
            // falls through to the HTML export at the end.
            if (_outputType == OutputFileTypeEnum.Csv)
            {
                var exporter = new CsvExporter();
                return exporter.Export(exportData);
            }
            if (_outputType == OutputFileTypeEnum.Excel)
            {
                var exporter = new ExcelExporter(exportData);
                return exporter.Export();
            }
            if (_outputType == OutputFileTypeEnum.Spss)
            {
                var exporter = new SpssExporter();
                return exporter.Export(exportData);
            }
            if (_outputType == OutputFileTypeEnum.Sas)
            {
                var exporter = new SasExporter();
                return exporter.Export(exportData);
            }
            if (_outputType == OutputFileTypeEnum.SasZip)
            {
                // This branch builds the zip exporter without a password; ExportToFileForSasZip is
                // the path that supplies one.
                var exporter = new SasZipExporter(DataSetName);
                return exporter.Export(exportData);
            }

            // The HTML markup goes into a temporary file stream. Flush pushes the buffered text
            // into the stream. The writer is not disposed, because disposing it would close the
            // stream being returned.
            var htmlString = HtmlExporter.Export(exportData);
            var fileStream = FileUtils.GetTemporaryFileStream();
            var streamWriter = new StreamWriter(fileStream);
            streamWriter.Write(htmlString);
            streamWriter.Flush();
            return fileStream;
        }

        /// <summary>
        /// Builds the password-protected SAS zip. The data-definition options are applied here,
        /// as in ExportToFile.
        /// </summary>
        internal FileStream ExportToFileForSasZip(string password)
        {
            // These options are set whatever output type was given to the constructor, because
            // this method always produces a SAS zip.
            _metaData.ExportOptions.UseExportName = true;
            _metaData.ExportOptions.ShowTextForCategoricalVariables = false;
            var exportData = DataSetManager.GetExportCrossTabData(
                _userId, _metaData, _projectRoles, _filterId, UserRoleEnum.DATASET_MANAGEMENT);
            // The password goes to the zip exporter, and the zip is still named from the data set
            // name.
            var exporter = new SasZipExporter(DataSetName, password);
            return exporter.Export(exportData);
        }

        /// <summary>
        /// True only for SAS, SAS zip and SPSS outputs, which is where ExportToFile switches the
        /// metadata to export names.
        /// </summary>
        private bool ExportTypeAllowsDataDefinition
        {
            get
            {
                return _outputType == OutputFileTypeEnum.Sas || _outputType == OutputFileTypeEnum.SasZip ||
                       _outputType == OutputFileTypeEnum.Spss;
            }
        }
    }
}
