/*
 * Exports subject medications for the request's project to an Excel file in a temporary stream,
 * for the current user and customer. Without a ProjectId it throws before any temporary file is
 * made. The download name joins ProjectName, "Medications" and the Excel extension.
 */
using System;
using CymeVik.Business.Config;
using CymeVik.Business.ImportExport.Medications;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Exporters;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.UI.BinaryResources
{
    public class SubjectMedicationExportResource : BinaryResource
    {
        public SubjectMedicationExportResource(ParameterCollection parameters) : base(parameters)
        {
            if(!ProjectId.HasValue)
            {
                throw new Exception("Project Id is NULL");
            }

            // ProjectId has been checked above, so Value cannot throw here.
            var exporter = new SubjectMedicationExporter(UserId, CustomerId, ProjectId.Value);

            var stream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);

            _fileName = Parameters.Get("ProjectName") + "Medications" + OutputFileTypeEnum.Excel.Extension;
            _stream = stream;

            exporter.Export(stream);
		}

    
    }
}
