using System;
using System.Web;

namespace CymeVik.Web.UI.App_Code.Controls.Events {
    /// <summary>
    /// Delegate called by the control that hosts the control that shows the
    /// link for displaying the variable finder dialog. The event handler passes
    /// a boolean back indicating whether the value specified in the parameters 
    /// is valid or not. EntityId will be either a variable id, a medication id,
    /// or a medication group id, and SearchType identifies which one is represented
    /// </summary>
    public delegate bool VariableFinderBoolDelegate(int entityId, VariableFinderSearchType searchType, MedicationEntityGroup entityGroup, int? intervalId);
}
