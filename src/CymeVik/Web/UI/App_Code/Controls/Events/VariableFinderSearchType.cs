using System.Web;

namespace CymeVik.Web.UI.App_Code.Controls.Events
{
    /// <summary>
    /// Identifies the search type to be conducted by the variable finder lookup control. Variable
    /// lookup is based on variable, variable group, or medication
    /// </summary>
    public enum VariableFinderSearchType
    {
        /// <summary>
        /// The explicit numbers start at 1, so a default of zero matches no search type.
        /// </summary>
        Medication = 1,
        MedicationGroup = 2,
        Variable = 3
    }
}
