using System.Web.Http.Controllers;

namespace WebApiExample.Areas.HelpPage
{
    /// <summary>
    /// This is used to get Remarks documentation for an API action
    /// </summary>
    public interface IRemarksDocumentationProvider
    {
        /// <summary>
        /// Returns the remarks text shown on the help page for the given action.
        /// </summary>
        string GetRemarksDocumentation(HttpActionDescriptor actionDescriptor);
    }
}
