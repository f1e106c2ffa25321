/*
 * MVC actions for raw project import and export. One renders the import/export partial for an
 * optional project id. The other runs an uploaded file through RawImporter and renders the
 * resulting validation messages. The upload is staged in a temporary file that is removed even
 * when the import throws.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using CymeVik.Business.RawImportExport;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Mvc.ActionFilters;

namespace CymeVik.Web.App._mvc.Controllers
{
    [CymeVikAuthorize]
    public class ProjectController : Controller
    {
        public PartialViewResult RawImportExport(int? projectId)
        {
            return PartialView("_RawImportExport", projectId);
        }

        public PartialViewResult RawImport(HttpPostedFileBase file)
        {
            RawImportActionEnum importAction = RawImportActionEnum.Preview;
            string xml = FileUtils.WriteTemporaryFile(file.InputStream);
            IList<ValidationMessage> messages;
            try
            {
                var importer = new RawImporter(Env.CustomerId, Env.UserId, xml, "");
                var options = new RawImportOptions(importAction);
                messages = importer.Import(options);
            }
            finally
            {
                //Delete the temporary file if it exists...
                FileUtils.DeleteFileIfExistsNoExceptions(xml);
            }

            // With importAction fixed at Preview, this branch runs on every call and reloads the
            // session's project list from the database.
            if (importAction == RawImportActionEnum.Insert || importAction == RawImportActionEnum.Update || importAction == RawImportActionEnum.Preview)
            {
                Env.AuthorizationContext.ResetProjectsFromDatabase();
            }

            return PartialView("_RawImport", messages);
        }
    }
}
