/*
 * Builds a project's raw export as a temporary file stream and names the download after the
 * project. Whether the export is encrypted comes from an application setting, and that also
 * decides the file name.
 */
using CymeVik.Business.Config;
using CymeVik.Business.ImportExport.Raw;
using CymeVik.Common.Core;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.BinaryResources
{
    public class ProjectRawExportResource : BinaryResource
    {
        public ProjectRawExportResource(ParameterCollection parameters) : base(parameters)
        {
            var projectId = parameters.Get<int>("ProjectId");
            var projectName = ProjectValueCache.GetValue(projectId).Name;
            var isEncrypted = ApplicationContext.CymeVikSettings.EncryptRawExport;
            // Example: project "Alpha" gives "Alpha.stx" when encrypted and "Alpha.stx.zip" when
            // not.
            _fileName = projectName + ".stx";
            if (!isEncrypted)
            {
                _fileName += ".zip";
            }
            var exporter = new RawExporter(Env.UserId, Env.CustomerId, projectId);
            _stream = exporter.ExportToTempFile(isEncrypted);
        }
    }
}
