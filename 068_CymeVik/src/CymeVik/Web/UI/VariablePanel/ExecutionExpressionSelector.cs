/*
 * Collects the expressions that must run for a set of displayed variables, including the
 * consolidated expression of every variable group they depend on, directly or indirectly. The
 * constructor indexes the known groups by id, and AddExpression queues extra named expressions.
 * GetContext fills a new ExecutionExpressionContext with numeric calculations, the queued
 * expressions, and then, round by round, each reachable group's consolidated expression.
 * ProcessExpression is the shared step: it records an expression, marks dependencies outside the
 * displayed set as external and queues their groups for the next round.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.VariablePanel
{
    public class ExecutionExpressionSelector
    {
        private readonly Dictionary<int, IVariableGroupExt> _variableGroups;

        private readonly List<VariableAssignmentExpression> _expressions = new List<VariableAssignmentExpression>();

        public ExecutionExpressionSelector(IEnumerable<IVariableGroupExt> variableGroups)
        {
            // ToDictionary throws on duplicate group ids. Every group referenced by a displayed
            // variable must be in this set, since GetVariableGroupsToProcess indexes it directly.
            _variableGroups = variableGroups.ToDictionary(v => v.VariableGroupId);
        }

        public void AddExpression(string uniqueId, VariableExpression expression, int? numericCalculationVariableId = null)
        {
            // Null expressions are ignored.
            if (expression != null)
            {
                _expressions.Add(new VariableAssignmentExpression(uniqueId, expression));
            }
        }

        public ExecutionExpressionContext GetContext(IEnumerable<IVariableGroupExt> displayVariableGroups)
        {
            // Null means every known group is displayed.
            if (displayVariableGroups == null)
            {
                displayVariableGroups = _variableGroups.Values;
            }
            return GetContext(GetAllVariables(displayVariableGroups));
        }

        public ExecutionExpressionContext GetContext(HashSet<IVariable> displayVariables)
        {
            IList<IVariableGroupExt> toBeProcessed = GetVariableGroupsToProcess(displayVariables);

            var context = new ExecutionExpressionContext();

            var calculations = displayVariables.Where(v => v.VariableType == VariableType.NumericCalculation);
            // Each displayed numeric calculation variable must also be an IVariableExt, since the
            // foreach casts it.
            foreach (IVariableExt c in calculations)
            {
                ProcessExpression(context, displayVariables, toBeProcessed, new VariableAssignmentExpression(c));
            }

            foreach (var variableAssignmentExpression in _expressions)
            {
                ProcessExpression(context, displayVariables, toBeProcessed, variableAssignmentExpression);
            }

            // Each group's consolidated expression is added at most once, tracked in
            // ProcessedVariableGroupIds, and only such additions queue further groups. So the loop
            // ends once a round reaches no unprocessed group with a consolidated expression.
            while (toBeProcessed.Count > 0)
            {
                toBeProcessed = ProcessVariableGroups(toBeProcessed, context, displayVariables);
            }

            return context;
        }

        private List<IVariableGroupExt> GetVariableGroupsToProcess(HashSet<IVariable> displayVariables)
        {
            var toBeProcessed = new List<IVariableGroupExt>();
            var resultVariableGroupIds = new HashSet<int>();

            foreach (var variable in displayVariables)
            {
                resultVariableGroupIds.Add(variable.VariableGroupId);
            }

            foreach (var id in resultVariableGroupIds)
            {
                toBeProcessed.Add(_variableGroups[id]);
            }
            return toBeProcessed;
        }

        private static HashSet<IVariable> GetAllVariables(IEnumerable<IVariableGroupExt> displayVariableGroups)
        {
            HashSet<IVariable> displayVariables = new HashSet<IVariable>();
            foreach (var variableGroup in displayVariableGroups)
            {
                foreach (var variable in variableGroup.Variables)
                {
                    displayVariables.Add(variable);
                }
            }
            return displayVariables;
        }

        private IList<IVariableGroupExt> ProcessVariableGroups(IEnumerable<IVariableGroupExt> toBeProcessed, ExecutionExpressionContext context, HashSet<IVariable> displayVariables)
        {
            IList<IVariableGroupExt> toBeProcessed2 = new List<IVariableGroupExt>();
            foreach (var variableGroup in toBeProcessed)
            {
                VariableExpression consolidatedExpression = variableGroup.ConsolidatedVariableGroupExpression;

                if (consolidatedExpression == null)
                {
                    continue;
                }

                // Groups queued again after processing are skipped here, which lets the loop in
                // GetContext finish.
                if (context.ProcessedVariableGroupIds.Contains(variableGroup.VariableGroupId))
                {
                    continue;
                }

                // The consolidated expression is named vg plus the group id, for example vg7.
                ProcessExpression(context, displayVariables, toBeProcessed2, new VariableAssignmentExpression("vg" + variableGroup.VariableGroupId, consolidatedExpression));
                context.ProcessedVariableGroupIds.Add(variableGroup.VariableGroupId);
            }
            return toBeProcessed2;
        }

        private void ProcessExpression(ExecutionExpressionContext context, HashSet<IVariable> displayVariables,
            IList<IVariableGroupExt> toBeProcessed, VariableAssignmentExpression expression)
        {
            context.Expressions.Add(expression);
            var dependentVariables = expression.Expression.DependentVariables.Values;
            foreach (var dependentVariable in dependentVariables)
            {
                var dependentVariableGroupId = dependentVariable.VariableGroupId;
                // Dependencies on displayed variables are not followed. Only variables outside the
                // displayed set are recorded as external and have their group queued.
                if (displayVariables.Contains(dependentVariable))
                {
                    continue;
                }

                context.ExternalVariablesHashSet.Add(dependentVariable);

                IVariableGroupExt ext;
                // A dependency whose group is not among the known groups is still recorded as
                // external, but nothing further is queued for it.
                if (_variableGroups.TryGetValue(dependentVariableGroupId, out ext))
                {
                    if (!toBeProcessed.Contains(ext))
                    {
                        toBeProcessed.Add(ext);
                    }
                }
            }
        }
    }
}
