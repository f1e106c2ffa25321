/*
 * Turns the dependent variables of an ExpressionGenerator into a flat list holding each one's
 * group id, variable id and current value.
 */
using Newtonsoft.Json;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.VariablePanel;
using System;
using System.Collections.Generic;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiDependentVariableModel
    {
        public int VariableGroupId { get; set; }
        public int VariableId { get; set; }
        public string Value { get; set; }

        public ApiDependentVariableModel() { }

        private ApiDependentVariableModel(IVariable variable, string value)
        {
            this.VariableGroupId = variable.VariableGroupId;
            this.VariableId = variable.VariableId;
            this.Value = value;
        }
        
        public static IList<ApiDependentVariableModel> FromDictionary(ExpressionGenerator generator)
        {
            List<ApiDependentVariableModel> list = new List<ApiDependentVariableModel>();
            // Each value is read from the generator by variable id, so the list shows the
            // generator's state at the time of the call; an empty DependentVariables gives an
            // empty list.
            foreach (IVariable dependentVariable in generator.DependentVariables.Values)
            {
                string variableValue = generator.GetVariableValue(dependentVariable.VariableId);
                // Date values are parsed with ParseNeutralDate, serialized again by Json.NET, and
                // stripped of their surrounding quotes, which leaves the plain date text Json.NET
                // writes. Empty values and values of other types pass through unchanged.
                if (!string.IsNullOrEmpty(variableValue) && dependentVariable.VariableType == VariableType.Date)
                    variableValue = JsonConvert.SerializeObject(DateUtils.ParseNeutralDate(variableValue)).Replace("\"", "");
                list.Add(new ApiDependentVariableModel(dependentVariable, variableValue));
            }
            return list;
        }

    }
}
