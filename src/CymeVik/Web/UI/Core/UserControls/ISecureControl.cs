using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.Core.UserControls
{
    /// <summary>
    /// each user control that has role based access should implement this interface to be able
    /// to take advantage of the DynamicForm role based access functionality.
    /// </summary>
    public interface ISecureControl
    {
        /// <summary>
        /// Gets the user role that will be validated during security check
        /// </summary>
        UserRole Role { get; }

    }
}
