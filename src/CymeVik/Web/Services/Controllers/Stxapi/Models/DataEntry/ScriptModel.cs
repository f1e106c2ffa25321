/*
 * Represents a data-entry script for the API: its expression, user-defined functions,
 * missing-value flag and the variables it depends on, optionally with a variable that receives the
 * result.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Expressions;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry
{
    public class ScriptModel
    {
        public int? AssignToVariableId { get; set; }
        public bool IncludeMissingValues { get; set; }
        public string Expression { get; set; }
        public string Script { get; set; }
        public IEnumerable<int> DependentVariableIds { get; set; }

        public ScriptModel() {}
        /// <summary>
        /// Chains to the DataEntryScript constructor first, then sets the target variable.
        /// </summary>
        public ScriptModel(int variableId, DataEntryScript expression) : this(expression)
        {
            AssignToVariableId = variableId;
        }

        public ScriptModel(DataEntryScript expression)
        {
            Expression = expression.ExecutableExpression;
            Script = expression.ExecutableUserDefinedFunctions;
            IncludeMissingValues = expression.IncludeMissingValues;
            // Dependent ids come from the script's aliases and are copied into a list; an alias
            // variable that appears twice stays in the list twice.
            DependentVariableIds = expression.Aliases.Select(v => v.AliasVariableId).ToList();
        }

        public ScriptModel(int? variableId, string expression, string udf, bool includeMissingValues, IEnumerable<int> variableIds)
        {
            AssignToVariableId = variableId;
            Expression = expression;
            Script = udf;
            IncludeMissingValues = includeMissingValues;
            DependentVariableIds = variableIds;
        }
    }
}
