using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Variables;

namespace CymeVik.Web.UI.VariablePanel
{
    public class ExecutionExpressionContext
    {
        public IList<VariableAssignmentExpression> Expressions { get; private set; }
        
        /// <summary>
        /// Each read builds a new list from the hash set, so changing the returned list does not
        /// change the context.
        /// </summary>
        public List<IVariable> ExternalVariables => ExternalVariablesHashSet.ToList();

        #region Internal

        /// <summary>
        /// Reason we don't directly add the variables to the Expression is because:
        /// (1) this is the only use case where need to prevent duplicates and provide order
        /// (2) external variables are retrieved by ID from the database to bypass Cache 
        ///        by a context that is non-shared - note Cache is the problem not querying each time
        ///        so this solution fixes the Cache issue
        /// </summary>
        internal HashSet<IVariable> ExternalVariablesHashSet { get; private set; }
        /// <summary>
        /// Group ids already handled; the hash set ignores a repeated id.
        /// </summary>
        internal HashSet<int> ProcessedVariableGroupIds { get; private set; }

        #endregion

        /// <summary>
        /// All three collections start empty, never null.
        /// </summary>
        public ExecutionExpressionContext()
        {
            Expressions = new List<VariableAssignmentExpression>();
            ExternalVariablesHashSet = new HashSet<IVariable>();
            ProcessedVariableGroupIds = new HashSet<int>();
        }
    }
}
