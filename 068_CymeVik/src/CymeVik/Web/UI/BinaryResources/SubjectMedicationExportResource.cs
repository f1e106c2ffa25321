/*
 * Writes a project's subject medication export into a temporary file stream during construction,
 * and names it from the ProjectName parameter plus the Excel extension.
 */
using System;
using CymeVik.Business.Config;
using CymeVik.Business.ImportExport.Medications;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Exporters;

namespace CymeVik.Web.UI.BinaryResources
{
    public class SubjectMedicationExportResource : BinaryResource
    {
        public SubjectMedicationExportResource(ParameterCollection parameters)
            : base(parameters)
        {
            // Fails early with a plain Exception when no project id is given, before any exporter
            // or temporary file is created.
            if (!ProjectId.HasValue) throw new Exception("Project Id is NULL");
            var exporter = new SubjectMedicationExporter(UserId, CustomerId, ProjectId.Value);
            var stream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
            _fileName = Parameters.Get("ProjectName") + OutputFileTypeEnum.Excel.Extension;
            _stream = stream;
            exporter.Export(stream);
        }
    }
}
