/*
 * Collects state while variable assignment expressions run: the expressions gathered, the external
 * variables referenced, and the variable group ids already processed.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Variables;

namespace CymeVik.Web.UI.VariablePanel
{
public class ExecutionExpressionContext
{
    #region Properties

    public IList<VariableAssignmentExpression> Expressions { get; private set; }

    public List<IVariable> ExternalVariables
    {
        // Returns a new list on every read; the HashSet removes duplicates, and adding to the
        // returned list does not change it.
        get => ExternalVariablesHashSet.ToList();
    }

    internal HashSet<IVariable> ExternalVariablesHashSet { get; private set; }

    internal HashSet<int> ProcessedVariableGroupIds { get; private set; }

    #endregion Properties

    #region Constructors

    public ExecutionExpressionContext()
    {
        Expressions = new List<VariableAssignmentExpression>();
        ExternalVariablesHashSet = new HashSet<IVariable>();
        ProcessedVariableGroupIds = new HashSet<int>();
    }

    #endregion Constructors
}
}
