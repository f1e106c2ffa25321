/*
 * Turns a data set's export metadata into a file of the chosen output type. The constructor
 * captures the metadata, project, roles, filter and user, and adjusts export options for
 * data-definition formats. Each call to ExportToFile fetches the cross-tab data again and hands it
 * to the exporter matching the type, falling back to HTML. ZipExporter uses the internal SAS zip
 * method to pass a password through.
 */
#region

using System.Collections.Generic;
using System.IO;
using CymeVik.Business.Config;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.DataSets.Export.Exporter;
using CymeVik.Business.Managers;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;

#endregion

namespace CymeVik.Web.UI.Exporters
{
    public class Exporter : IExporter
    {
        private readonly int? _filterId;
        private readonly DataSetExportMetaData _metaData;
        private readonly OutputFileTypeEnum _outputType;
        private readonly int _projectId;
        private readonly IEnumerable<UserRoleAssignment> _projectRoles;
        private readonly int _userId;

        public Exporter(DataSetExportMetaData metaData, OutputFileTypeEnum outputType, int projectId,
            IEnumerable<UserRoleAssignment> projectRoles, int? filterId, int userId)
        {
            _filterId = filterId;
            _metaData = metaData;
            _outputType = outputType;
            _projectId = projectId;
            _projectRoles = projectRoles;
            _userId = userId;

            // For SAS, SAS zip and SPSS, the supplied metadata's options are switched at
            // construction so columns use codes, categorical values are shown and missing values
            // are always included, before any export reads them.
            if (ExportTypeAllowsDataDefinition)
            {
                _metaData.ExportOptions.UseCodeForColumnName = true;
                _metaData.ExportOptions.ShowCategoricalVariableValue = true;
                _metaData.ExportOptions.AlwaysIncludeMissingValues = true;
            }
        }

        public string DataSetName
        {
            get { return _metaData.DataSet.DataSetName; }
        }

        public string FileName
        {
            // For example, a data set named Visits exported as Spss gives Visits.sav.
            get { return DataSetName + _outputType.Extension; }
        }

        public OutputFileTypeEnum OutputType
        {
            get { return _outputType; }
        }

        public FileStream ExportToFile()
        {
            // Data is fetched under the DatasetManagement role on each call, so two calls query
            // twice.
            DataSetCrossTabData data = DataSetManager.GetExportCrossTabData(_userId, _metaData, _projectId, _projectRoles,
                _filterId, UserRole.DatasetManagement);

            // Types are compared by reference, which works because OutputFileTypeEnum only has its
            // fixed static instances; Html and Word match no branch and produce HTML, so a Word
            // export is HTML content under a .doc name.
            if (_outputType == OutputFileTypeEnum.Csv)
            {
                var csvExporter = new CsvExporter();
                return csvExporter.Export(data);
            }

            if (_outputType == OutputFileTypeEnum.Excel)
            {
                var excelExporter = new ExcelExporter(data);
                return excelExporter.Export();
            }

            if (_outputType == OutputFileTypeEnum.Spss)
            {
                var spssExporter = new SpssExporter();
                return spssExporter.Export(data);
            }

            if (_outputType == OutputFileTypeEnum.Sas)
            {
                var sasExporter = new SasExporter();
                return sasExporter.Export(data);
            }

            if (_outputType == OutputFileTypeEnum.SasZip)
            {
                var sasZipExporter = new SasZipExporter(DataSetName);
                return sasZipExporter.Export(data);
            }

            //Fall back to html for everything else
            string html = HtmlExporter.Export(data);
            FileStream fileStream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);

            // The writer is flushed rather than disposed, because disposing a StreamWriter closes
            // the FileStream being returned.
            var writer = new StreamWriter(fileStream);

            writer.Write(html);
            writer.Flush();

            return fileStream;
        }

        /// <summary>
        /// Ignores _outputType and always produces SAS zip output; the password goes only to
        /// SasZipExporter.
        /// </summary>
        internal FileStream ExportToFileForSasZip(string password)
        {
            //We'll use this method only to pass down the password for the SasZipExporter which will
            //in turn pass down the password for creating the zip file.
            DataSetCrossTabData data = DataSetManager.GetExportCrossTabData(_userId, _metaData, _projectId, _projectRoles,
                _filterId, UserRole.DatasetManagement);

            var sasZipExporter = new SasZipExporter(DataSetName, password);
            return sasZipExporter.Export(data);
        }

        /// <summary>
        /// Only these three types trigger the option overrides in the constructor.
        /// </summary>
        private bool ExportTypeAllowsDataDefinition
        {
            get
            {
                return _outputType == OutputFileTypeEnum.Sas || _outputType == OutputFileTypeEnum.SasZip || _outputType == OutputFileTypeEnum.Spss;
            }
        }
    }
}
