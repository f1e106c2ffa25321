/*
 * Base for trigger comparisons: each holds either a constant or a variable id with an encounter
 * selection, and subclasses implement Evaluate against a source value.
 */
using CymeVik.Business.Variables;

namespace CymeVik.Business.Triggers.CompareMethods
{
    public abstract class CompareMethod
    {
        public VariableValue Constant { get; set; }
        public EncounterSelectionMethod EncounterSelectionMethod { get; set; }
        public int? VariableId { get; set; }

        public delegate VariableValue VariableValueProvider(EncounterSelectionMethod selectionMethod, int variableId);

        protected CompareMethod(VariableValue constant, EncounterSelectionMethod encounterSelectionMethod, int? variableId)
        {
            Constant = constant;
            EncounterSelectionMethod = encounterSelectionMethod;
            VariableId = variableId;
        }

        public abstract bool Evaluate(VariableValue sourceVariableValue, VariableValueProvider valueProvider);

        protected VariableValue GetCompareValue(VariableValueProvider valueProvider)
        {
            // A set VariableId wins over Constant; for example VariableId 7 with Prior calls
            // valueProvider(Prior, 7), and only a null id returns the constant.
            return VariableId != null
                ? valueProvider(EncounterSelectionMethod, (int)VariableId)
                : Constant;
        }
    }
}
