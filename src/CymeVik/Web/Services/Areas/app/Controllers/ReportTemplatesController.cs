/*
 * Renders the report template update view for a posted update model, with no further work.
 */
using System.Web.Mvc;
using CymeVik.Business.Projects;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.Services.Areas.app.Models;
using CymeVik.Web.UI;

namespace CymeVik.Web.Services.Areas.app.Controllers
{
  public class ReportTemplatesController : ControllerBase
  {  
    #region Update

    /// <summary>
    /// Renders the view found by MVC naming conventions for this action, passing the model through
    /// unchanged.
    /// </summary>
    public ActionResult Update(ReportsUpdateModel model)
    {
      return View(model);
    }
    #endregion
  }
}
