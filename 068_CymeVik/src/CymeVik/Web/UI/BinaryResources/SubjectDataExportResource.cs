/*
 * Writes a project's subject data export into a temporary file stream during construction, and
 * names the download from the ProjectName parameter plus the Excel extension.
 */
using CymeVik.Business.Config;
using CymeVik.Business.ImportExport.SubjectData.Export;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Exporters;

namespace CymeVik.Web.UI.BinaryResources
{
    public class SubjectDataExportResource : BinaryResource
    {
        public SubjectDataExportResource(ParameterCollection parameters)
            : base(parameters)
        {
            // ProjectId.Value throws if the parameters carry no project id.
            var exporter = new SubjectDataExporter(UserId, ProjectId.Value);
            var stream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
            _fileName = Parameters.Get("ProjectName") + OutputFileTypeEnum.Excel.Extension;
            _stream = stream;
            // The stream is stored before the export runs, so the exporter writes into the same
            // stream the resource serves.
            exporter.Export(stream);
        }
    }
}
