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
            VariableValue compareValue = GetCompareValue(valueProvider);

            // Fires when the value moved from the compared one by at least the given percent,
            // up or down; an empty value gives NaN, which never fires.
            double change = (sourceVariableValue.NumericValue - compareValue.NumericValue) / compareValue.NumericValue;
            return System.Math.Abs(change) * 100 >= CompareMethodParameter;
        }
    }
}
