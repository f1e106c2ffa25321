using System.Collections.Generic;
using CymeVik.Business.DataSets;
using CymeVik.Common.Core.Enums;


namespace CymeVik.Business.DataSets
{
    /// <summary>
    /// Builds JavaScript source text for a recoded export variable. In the generated function, V1
    /// is the original value.
    /// </summary>
    public static class JsScriptFunctionGenerator
    {
        public static string GenerateRecodedVariableScript(string functionName, DataSetOutputVariableRecoded recodedVariable)
        {
            // Example: functionName "f" with one numeric range 1 to 5 mapped to 2 gives "function
            // f() { if (V1 >= 1 && V1 <= 5) { return 2; } else { return V1; } }", with tabs and a
            // newline around the body.
            var script = "function " + functionName + "() {\n\t\t\t" + CreateConditions(recodedVariable) + "\n\t\t}";

            return script;
        }

        private static string CreateConditions(
            DataSetOutputVariableRecoded recodedVariable)
        {
            // With no recoded values, the body simply returns V1 rather than an if chain.
            if (recodedVariable.OutputVariable.RecodedVariableValueList.Count == 0)
            {
                return "return V1;";
            }

            string conditions = "";
            bool isElseIf = false;
            foreach (var recodedVariableValue in recodedVariable.OutputVariable.RecodedVariableValueList)
            {
                if (recodedVariable.VariableType == VariableType.Numeric)
                {
                    conditions += CreateIdConditionalBlockForNumber(recodedVariableValue, isElseIf);
                }
                else
                {
                    conditions += CreateIdConditionalBlockForPickList(recodedVariable, recodedVariableValue, isElseIf);
                }
                // isElseIf is passed by value, so the callee's own switch is lost. Setting it here
                // once a test has been written makes every later value's first test continue the
                // chain with "else"; a value with no elements writes none.
                isElseIf = conditions.Length > 0;
            }

            if (conditions.Length == 0)
            {
                return "return V1;";
            }

            // The closing else returns V1 unchanged for any value no condition matched.
            conditions += " else { return V1; }";

            return conditions;
        }

        private static string CreateIdConditionalBlockForPickList(DataSetOutputVariableRecoded recodedVariable, RecodedVariableValue recodedVariableValue, bool isElseIf)
        {
            string idConditions = "";
            foreach (var element in recodedVariableValue.RecodedVariableValueElementList)
            {
                // A missing element id becomes 0 through GetValueOrDefault before the lookup.
                var pickListElement = recodedVariable.GetPickListElement(element.VariablePickListElementId.GetValueOrDefault());
                var elseIfKeyword = isElseIf ? " else " : "";
                isElseIf = true; //need to switch on after the first use

                // Both values are inserted unquoted, so the chain compares and returns them as
                // numbers or identifiers, not strings. Because the tests are chained, the first
                // matching element wins.
                idConditions += string.Format("{0}if (V1 == {1}) {{ return {2}; }}", elseIfKeyword,
                                                     pickListElement.PickListElementValue,
                                                     recodedVariableValue.PickListElementValue);
            }

            return idConditions;
        }

        private static string CreateIdConditionalBlockForNumber(RecodedVariableValue recodedVariableValue, bool isElseIf)
        {
            string idConditions = "";
            foreach (var element in recodedVariableValue.RecodedVariableValueElementList)
            {
                var elseIfKeyword = isElseIf ? " else " : "";
                isElseIf = true; //need to switch on after the first use

                // Both ends of the range are inclusive. When ranges overlap, the earlier range
                // wins because the tests form one if/else chain.
                idConditions += string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}if (V1 >= {1} && V1 <= {2}) {{ return {3}; }}", elseIfKeyword,
                                                     element.BeginValue,
                                                     element.EndValue,
                                                     recodedVariableValue.PickListElementValue);
            }

            return idConditions;
        }
    }
}
