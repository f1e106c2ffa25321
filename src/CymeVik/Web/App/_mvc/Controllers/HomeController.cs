using System.Web.Mvc;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Core.Value;
using CymeVik.Web.App._mvc.Models.Home;
using CymeVik.Web.UI.Core.Mvc.ActionFilters;

namespace CymeVik.Web.App._mvc.Controllers
{
    /// <summary>
    /// Handles the rendering of the splash page. "home" with "index" are default routing.
    /// </summary>
    [CymeVikAuthorize]
    public class HomeController : Controller
    {
        public ViewResult Index()
        {
            var projectIds = ServiceLocator<IAuthenticatedUserServices>.Instance.ProjectIds;
            var projectValues = ServiceLocator<ICacheServices>.Instance.GetProjectValues(projectIds);

            //CR: Map project model class to presentation class (inheriting the base presentation class)
            var projectPresentationValues = PropertyMapper.MapList<ProjectValue, CymeVik.Web.App._mvc.Models.Entities.ProjectValue>(projectValues);

            var model = new HomeIndexModel(projectPresentationValues);

            return View(model);
        }

        /// <summary>
        /// Loads HTML to project pane on home page.
        /// </summary>
        public PartialViewResult ProjectSiteSummary(int projectId, int? siteId)
        {
            return PartialView("_ProjectSiteSummary");
        }

        public ViewResult About()
        {
            return View();
        }

    }
}
