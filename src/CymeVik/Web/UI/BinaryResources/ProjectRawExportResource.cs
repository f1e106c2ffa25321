/*
 * Runs a raw export of one project into a temporary file and names the download after the
 * project's cached name. Encryption follows the EncryptRawExport setting. An unencrypted export
 * gets an extra ".zip", so project "Trial" downloads as "Trial.stx.zip", while an encrypted one is
 * "Trial.stx".
 */
using CymeVik.Business.Config;
using CymeVik.Business.ImportExport.Raw;
using CymeVik.Common.Core;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.UI.BinaryResources
{
    public class ProjectRawExportResource : BinaryResource
    {
        public ProjectRawExportResource(ParameterCollection parameters) : base(parameters)
        {
            // Reads ProjectId straight from the parameters as a non-nullable int, not through the
            // base ProjectId property.
            var projectId = parameters.Get<int>("ProjectId");

            var projectName = ProjectValueCache.GetValue(projectId).Name;

            var encryptExport = ApplicationContext.CymeVikSettings.EncryptRawExport;

            _fileName = projectName + ".stx";

            if (!encryptExport)
            {
                _fileName += ".zip";
            }

            // The exporter gets the user and customer ids from the current principal.
            var rawExporter = new RawExporter(CymeVikPrincipal.Current.UserId, CymeVikPrincipal.Current.Session.CustomerId, projectId);
            _stream = rawExporter.ExportToTempFile(encryptExport);
		}

  
    }
}
