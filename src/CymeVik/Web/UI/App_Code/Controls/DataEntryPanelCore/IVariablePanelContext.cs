using System.Web;
using CymeVik.Business.Variables.ValueProcessor;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore {
    /// <summary>
    /// Describes a variable panel. We have three different types of variable panels: (1) those that are rendered on the case
    /// report form (and those are read/write), (2) those that are rendered for the reports, and are read only, and (3) 
    /// those that are rendered on the report pages (those are read/write). 
    /// </summary>
    public interface IVariablePanelContext {
        /// <summary>
        /// Gets the display context for the variable panel
        /// </summary>
        DataEntryPanelDisplayContext DisplayContext { get; }

        /// <summary>
        /// Gets the variable panel context
        /// </summary>
        VariablePanelVariable VariablePanelContext { get; }

        /// <summary>
        /// Gets a value indicating whether to render the panel for readonly rendering
        /// </summary>
        bool ReadOnly { get; }
    }
}
