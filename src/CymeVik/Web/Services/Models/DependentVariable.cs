/*
 * Produces a list holding the group id, variable id and current value for every dependent variable
 * of an expression generator.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.VariablePanel;

namespace CymeVik.Web.Services.Models
{
    public class DependentVariable
    {
        /// <summary>
        /// Private, so instances are created only by FromDictionary.
        /// </summary>
        private DependentVariable(IVariable variable, string value)
        {
            VariableGroupId = variable.VariableGroupId;
            VariableId = variable.VariableId;
            Value = value;
        }

        public int VariableGroupId { get; set; }
        public int VariableId { get; set; }
        public string Value { get; set; }

        public static IList<DependentVariable> FromDictionary(ExpressionGenerator generator)
        {
            var variables = new List<DependentVariable>();

            foreach (var variable in generator.DependentVariables.Values)
            {
                var value = generator.GetVariableValue(variable.VariableId);
                // Non-empty date values are parsed as neutral dates and re-serialized through
                // Json.NET with the quotes stripped, giving bare JSON date text; empty values and
                // non-date types pass through unchanged.
                if (!string.IsNullOrEmpty(value) && variable.VariableType == VariableType.Date)
                {
                    value = JsonConvert.SerializeObject(DateUtils.ParseNeutralDate(value)).Replace("\"", "");
                }

                variables.Add(new DependentVariable(variable, value));
            }

            return variables;
        }
    }
}
