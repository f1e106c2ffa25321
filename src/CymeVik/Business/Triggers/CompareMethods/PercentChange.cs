using CymeVik.Business.Variables;

namespace CymeVik.Business.Triggers.CompareMethods
{
    public class PercentChange : CompareMethod
    {
        public int? CompareMethodParameter { get; set; }

        public PercentChange(VariableValue constant, EncounterSelectionMethod encounterSelectionMethod, int? variableId, int? compareMethodParameter)
            : base(constant, encounterSelectionMethod, variableId)
        {
            CompareMethodParameter = compareMethodParameter;
        }

        public override bool Evaluate(VariableValue sourceVariableValue, VariableValueProvider valueProvider)
        {
            // The compare value is chosen as in the base class: the provider's value when
            // VariableId is set, otherwise Constant.
            VariableValue compareValue = GetCompareValue(valueProvider);

            return sourceVariableValue.Equals(compareValue);
        }
    }
}
