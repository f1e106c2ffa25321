using System.Web.Http;
using CymeVik.Common.Rest.Http;
using CymeVik.Common.Web.Http;

namespace CymeVik.Web.UI.Utils
{
    /// <summary>
    /// Extension methods.
    /// </summary>
    public static class WebApiExtensions
    {
        /// <summary>
        /// Get the name of the action.
        /// </summary>
        /// <param name="controller"></param>
        /// <returns></returns>
        public static string GetActionName(this ApiController controller)
        {
            // This reads the action selected for the current request. It is not the name of the
            // method that calls it.
            return controller.ActionContext.ActionDescriptor.ActionName;
        }

        /// <summary>
        /// Get the name of the controller including its namespace.
        /// </summary>
        /// <param name="controller"></param>
        /// <returns></returns>
        public static string GetFullName(this ApiController controller)
        {
           // The controller name comes from the current action context, so this only gives a
           // result while a request is being handled and the context is set.
           return WebApiUtils.GetControllerFullName(controller.ActionContext);
        }
    }
}
