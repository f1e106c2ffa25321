using CymeVik.Business.Variables;

namespace CymeVik.Business.Triggers.CompareMethods
{
    /// <summary>
    /// Detects that given the specified selection of encounter data, that the variable is equal to a given value.
    /// </summary>
    public class Equals : CompareMethod
    {
        public Equals(VariableValue constant, EncounterSelectionMethod encounterSelectionMethod, int? variableId)
            : base(constant, encounterSelectionMethod, variableId)
        {
        }

        public override bool Evaluate(VariableValue sourceVariableValue, VariableValueProvider valueProvider)
        {
            // Calls Equals on sourceVariableValue, so it must not be null. The compare value may
            // be whatever the provider or Constant yields.
            VariableValue compareValue = GetCompareValue(valueProvider);

            return sourceVariableValue.Equals(compareValue);
        }
    }
}
