/*
 * Base controller that decides what a form post renders from the model's FormAction and
 * ModelState, and renders a partial view into a string. Json calls made through the overridden
 * Json overload return an EncryptedJsonResult instead of the framework's own result.
 */
using System.IO;
using System.Text;
using System.Web.Http;
using System.Web.Mvc;
using CymeVik.Web.App._mvc.Models;
using CymeVik.Web.UI.Core.Mvc.Model;

namespace CymeVik.Web.Services.Areas.app.Controllers
{
	public class ControllerBase : Controller
    {
		protected string RenderPartialViewToString(string viewName, object model)
		{
			// An empty view name falls back to the current route's action name; GetRequiredString
			// throws if the route has none.
			if (string.IsNullOrEmpty(viewName))
				viewName = this.ControllerContext.RouteData.GetRequiredString("action");

			// The model is set on ViewData before the ViewContext is built so that the partial
			// view can see it.
			this.ViewData.Model = model;

			using (StringWriter writer = new StringWriter())
			{
				ViewEngineResult viewResult = ViewEngines.Engines.FindPartialView(ControllerContext, viewName);
				ViewContext viewContext = new ViewContext(ControllerContext, viewResult.View, ViewData, TempData, writer);
				viewResult.View.Render(viewContext, writer);
				return writer.GetStringBuilder().ToString();
			}
		}
	

		protected bool ShouldUpdateModel(IFormModel model)
		{
			switch (model.FormAction)
			{
				case FormAction.Delete:
					return false;
				case FormAction.Update:
				case FormAction.Copy:
					return ModelState.IsValid;
				default:
					return false;
			}
		}

		protected ActionResult View(IFormModel model)
		{
			return View(null, model);
		}

		protected ActionResult View(string view, IFormModel model)
		{
			// Cancel and Delete redirect to the stored referrer, and Copy does so only when valid.
			// Add and Update render the view again. Any other action stores the incoming referrer
			// so that a later post can return to it.
			switch (model.FormAction)
			{
				case FormAction.Cancel:
				case FormAction.Delete:
					return Redirect(model.UrlReferrer);
				case FormAction.Copy:
					{
						if (ModelState.IsValid)
							return Redirect(model.UrlReferrer);
						break;
					}
				case FormAction.Add:
				case FormAction.Update:
					{
						break;
					}
				default:
					{
						if (Request.UrlReferrer != null)
							model.UrlReferrer = Request.UrlReferrer.ToString();
						break;
					}
			}

			return base.View(view, (object)model);
		}

		protected override JsonResult Json(object data, string contentType, Encoding contentEncoding, JsonRequestBehavior behavior)
		{
			return new EncryptedJsonResult
			{
				Data = data,
				ContentType = contentType,
				ContentEncoding = contentEncoding,
				JsonRequestBehavior = behavior
			};
		}
	}
}
