/*
 * Extension methods that give a Web API controller's current action name and, through
 * WebApiUtils.GetControllerFullName, its full controller name, both read from its ActionContext.
 */
using System.Web.Http;

namespace CymeVik.Web.UI.Utils
{
    #region Extension Methods

    public static class WebApiExtensions
    {
        public static string GetActionName(this ApiController controller)
        {
            return controller.ActionContext.ActionDescriptor.ActionName;
        }

        public static string GetFullName(this ApiController controller)
        {
            return WebApiUtils.GetControllerFullName(controller.ActionContext);
        }
    }

    #endregion
}
