using System.Web.Http.Controllers;

namespace WebApiExample.Areas.HelpPage
{
    /// <summary>
    /// This is used to get the Roles documentation for an API action
    /// </summary>
    public interface IRolesDocumentationProvider
    {
        /// <summary>
        /// Returns the roles documentation for the given action as a SecurityDocumentation.
        /// </summary>
        SecurityDocumentation GetRolesDocumentation(HttpActionDescriptor actionDescriptor);
    }
}
