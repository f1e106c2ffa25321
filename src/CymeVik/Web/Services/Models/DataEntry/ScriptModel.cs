/*
 * Carries an executable expression, its user-defined function script, the missing-values flag and
 * the ids of the variables it reads, optionally tagged with a variable to assign the result to.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Expressions;

namespace CymeVik.Web.Services.Models.DataEntry
{
    public class ScriptModel
    {
        public int? AssignToVariableId { get; set; }
        public bool IncludeMissingValues { get; set; }
        public string Expression { get; set; }
        public string Script { get; set; }
        public IEnumerable<int> DependentVariableIds { get; set; }

        #region Special constructors

        public ScriptModel()
        {
        }

        /// <summary>
        /// Chains to the script-only constructor first and then sets the target, so both paths fill
        /// the same fields.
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
            // Requires Aliases to be non-null; ToList takes the alias variable ids at construction
            // time.
            DependentVariableIds = expression.Aliases.Select(v => v.AliasVariableId).ToList();
        }

        /// <summary>
        /// Stores the given id sequence as passed, without copying it.
        /// </summary>
        public ScriptModel(
            int? variableId,
            string expression,
            string udf,
            bool includeMissingValues,
            IEnumerable<int> variableIds)
        {
            AssignToVariableId = variableId;
            Expression = expression;
            Script = udf;
            IncludeMissingValues = includeMissingValues;
            DependentVariableIds = variableIds;
        }

        #endregion
    }
}
