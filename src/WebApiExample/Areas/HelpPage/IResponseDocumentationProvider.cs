using System.Web.Http.Controllers;

namespace WebApiExample.Areas.HelpPage
{
    /// <summary>
    /// This is used to get documentation for Responses from the documentation source.
    /// </summary>
    public interface IResponseDocumentationProvider
    {
        /// <summary>
        /// Returns the response text shown on the help page for the given action.
        /// </summary>
        string GetResponseDocumentation(HttpActionDescriptor actionDescriptor);
    }
}
