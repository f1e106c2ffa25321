/*
 * Serves a project as a downloadable XML file. The constructor exports the project in ODM form
 * into a temporary file stream and offers it under the ProjectName parameter plus ".xml".
 */
using System;
using System.IO;
using System.Web;
using CymeVik.Business.Imports.Cdisc;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.BinaryResources
{
    public class ProjectExportResource : BinaryResource
    {
        public ProjectExportResource(ParameterCollection parameters)
            : base(parameters)
        {
            FileStream exportFile = FileUtils.GetTemporaryFileStream();
            // ProjectId.Value throws when no project id is present, so this resource needs one.
            CdiscExporter.ExportToODM(exportFile, UserId, CustomerId, ProjectId.Value);
            _fileName = Parameters.Get<String>("ProjectName") + ".xml";
            _stream = exportFile;
        }
    }
}
