
namespace CymeVik.Web.UI.Core.UserControls
{
    /// <summary>
    /// Update entity user control, implementations of this interface
    /// can handle entity update processes
    /// </summary>
    public interface IUpdateEntityUserControl
    {
        /// <summary>
        /// Save the data in the form
        /// </summary>
        void Save();

        /// <summary>
        /// Validate the values in the form
        /// </summary>
        bool Validate();

        /// <summary>
        /// Gets a value indicating whether the control
        /// shuld be made visible or not
        /// </summary>
        bool Visible { get; }
    }
}
