/*
 * Exports the request's project for the current user and customer, saves it to a temporary file
 * stream, and offers it as ProjectName plus ".xml". ProjectId.Value throws
 * InvalidOperationException when the request has no ProjectId.
 */
using CymeVik.Business.Config;
using CymeVik.Business.ImportExport.Projects;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.UI.BinaryResources
{
    public class ProjectExportResource : BinaryResource
    {
        public ProjectExportResource(ParameterCollection parameters) : base(parameters)
        {
            var stream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);

            // The export is built first and then saved into the temporary stream.
            var projectExport = ProjectExporter.Export(UserId, CustomerId, ProjectId.Value);

            projectExport.Save(stream);

            _fileName = Parameters.Get("ProjectName") + ".xml";
            _stream = stream;
        }

	
    }
}
