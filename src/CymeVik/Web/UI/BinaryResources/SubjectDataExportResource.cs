/*
 * Exports subject data for the request's project into an Excel file in a temporary stream. The
 * export uses the current user's role assignments. The download name joins ProjectName, "Data" and
 * the Excel extension.
 */
using System.Collections.Generic;
using CymeVik.Business.Config;
using CymeVik.Business.ImportExport.SubjectData.Export;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Exporters;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.UI.BinaryResources
{
    public class SubjectDataExportResource : BinaryResource
    {
        public SubjectDataExportResource(ParameterCollection parameters) : base(parameters)
        {
            var roles = CymeVikPrincipal.Current.SecurityContext.RoleAssignments;

            // A missing ProjectId is passed as 0 here and is not rejected as it is in the reward
            // and medication exports.
            var exporter = new SubjectDataExporter(UserId, ProjectId.GetValueOrDefault(), roles);

            var stream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);

            _fileName = Parameters.Get("ProjectName") + "Data" + OutputFileTypeEnum.Excel.Extension;
            _stream = stream;

            // The stream is already held by the resource when the exporter writes to it.
            exporter.Export(stream);
		}

  
    }
}
