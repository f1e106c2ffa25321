/*
 * Carries a missing-value definition for a variable: a display name and the range from BeginValue
 * to EndValue.
 */
using CymeVik.Business.VariableGroups;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// Http Response/Request Model for the Variable MissingValue.
    /// </summary>
    public class VariableMissingValueModel
    {
        public string DisplayName { get; set; }
        public double BeginValue { get; set; }
        public double EndValue { get; set; }

        public VariableMissingValueModel()
        {
        }

        /// <summary>
        /// Maps MissingValueBegin and MissingValueEnd straight across with no check that begin is
        /// less than or equal to end.
        /// </summary>
        public VariableMissingValueModel(DataEntryVariableMissingValueDefinition value)
        {
            DisplayName = value.DisplayName;
            BeginValue = value.MissingValueBegin;
            EndValue = value.MissingValueEnd;
        }
    }
}
