using CymeVik.Web.UI.Controls.Toolbar;

namespace CymeVik.Web.UI.Controls.Input.DataBound {
    /// <summary>
    /// A project selector is a control that renders a toolbar project drop control. Controls that
    /// implement this interface, most prominently the CymeVikPage control (indirectly) need to
    /// implement this interface in order to do some things with the actual project drop control.
    /// </summary>
    public interface IProjectSelector {
        /// <summary>
        /// Gets the project selection control
        /// </summary>
        ToolbarProjectDrop ProjectDropControl { get; }

        /// <summary> 
        /// Handles the event raised by the project drop control to fire (via the ToolbarProjectDrop) when the selected
        /// project changes
        /// </summary>
        void OnProjectChanged();
    }
}
