using System.Web;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore {
    /// <summary>
    /// Modes by which the datentryes can be rendered
    /// </summary>
    public enum DataEntryPanelRenderMode : int {
        /// <summary>
        /// Normal means ^ Normal rendering method, form_table etc
        /// </summary>
        Normal,

        /// <summary>
        /// Form means that a for-fill-in form will be rendered using the form css classes etc
        /// </summary>
        Form,

        /// <summary>
        /// Report means that a report filled form will be rendered using the form css classes etc
        /// </summary>
        Report
    }
}
