/*
 * Describes a data-entry script for the API: its expression, its user-defined functions, whether
 * missing values are included and which variables it reads. It can also name the variable the
 * result is assigned to.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Expressions;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiScriptModel
    {
        public ApiScriptModel() { }
        /// <summary>
        /// Chains to the single-argument constructor first and then adds the target variable, so
        /// both constructors copy the script fields the same way.
        /// </summary>
        public ApiScriptModel(int variableId, DataEntryScript expression)
            :this(expression)
        {
            AssignToVariableId = variableId;
        }

        public ApiScriptModel(DataEntryScript expression)
        {
            Expression = expression.ExecutableExpression;
            Script = expression.ExecutableUserDefinedFunctions;
            IncludeMissingValues = expression.IncludeMissingValues;
            // One id is taken per alias, so duplicates remain when two aliases point at the same
            // variable.
            DependentVariableIds = expression.Aliases.Select(v => v.AliasVariableId).ToList();
        }

        public ApiScriptModel(int? variableId, string expression, string udf, bool includeMissingValues,
            IEnumerable<int> variableIds)
        {
            AssignToVariableId = variableId;
            Expression = expression;
            Script = udf;
            IncludeMissingValues = includeMissingValues;
            DependentVariableIds = variableIds;
        }


        public int? AssignToVariableId { get; set; }

        public bool IncludeMissingValues { get; set; }

        public string Expression { get; set; }

        public string Script { get; set; }

        public IEnumerable<int> DependentVariableIds { get; set; } 
    }
}
