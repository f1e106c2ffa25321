/*
 * Renders the report view for a given view model, with no further work.
 */
using System.Web.Mvc;
using CymeVik.Business.Projects;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.Services.Areas.app.Models;
using CymeVik.Web.UI;

namespace CymeVik.Web.Services.Areas.app.Controllers
{
  public class ReportsController : ControllerBase
  {
    /// <summary>
    /// This action is named View, which hides the controller's own View helpers inside this class.
    /// </summary>
    public ActionResult View(ReportsViewModel model)
    {
      // The cast makes the call bind to the base View(object model) overload, so the argument is
      // treated as the model.
      return base.View((object)model);
    }
  }
}
