using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.VariablePanel
{
	public class ExecutionExpressionSelector
	{
		readonly Dictionary<int, IVariableGroupExt> _variableGroups;
		readonly List<VariableAssignmentExpression> _expressions = new List<VariableAssignmentExpression>();

		public ExecutionExpressionSelector(IEnumerable<IVariableGroupExt> variableGroups)
		{
			_variableGroups = variableGroups.ToDictionary(v => v.VariableGroupId);
		}

		/// <summary>
		/// Adds an expression that will be used to generate a numeric calculation.
		/// </summary>
		/// <param name="uniqueId">Indicates the numeric calculation variable's code if there is one.</param>
		/// <param name="numericCalculationVariableId">Not used.</param>
        public void AddExpression(string uniqueId, VariableExpression expression, int? numericCalculationVariableId = null)
		{
			if(expression != null) _expressions.Add(new VariableAssignmentExpression(uniqueId, expression));
		}

		public ExecutionExpressionContext GetContext(IEnumerable<IVariableGroupExt> displayVariableGroups)
		{
			if (displayVariableGroups == null) displayVariableGroups = _variableGroups.Values;
			return GetContext(GetAllVariables(displayVariableGroups));
		}

        public ExecutionExpressionContext GetContext(HashSet<IVariable> displayVariables)
		{
			IList<IVariableGroupExt> toBeProcessed = GetVariableGroupsToProcess(displayVariables);

			var context = new ExecutionExpressionContext();

			// Process numeric calculation variables (if this page includes any) first, 
			// since this will populate the script with all the variable groups
			// they need (i.e., the numeric calculation's variable group is automatically
			// added too).
			foreach(IVariableExt numericCalc in displayVariables.Where(v => v.VariableType == VariableType.NumericCalculation))
			{
				ProcessExpression(context, displayVariables, toBeProcessed, new VariableAssignmentExpression(numericCalc));
			}

			// Add calculations
			foreach (var expression in _expressions)
			{
				ProcessExpression(context, displayVariables, toBeProcessed, expression);
			}

			// It might be the case that the variable group has a dependent
			// variable whose variable group is the same as that variable 
			// group, for example, for a consolidated expression.
			// In this case, what happens is that another variable group
			// gets added, since these aren't included in our calculation.
			// So just always keep looping until all dependent variable
			// groups are processed.
			while(toBeProcessed.Count > 0)
			{
				toBeProcessed = ProcessVariableGroups(toBeProcessed, context, displayVariables);
			}

			return context;
		}

        List<IVariableGroupExt> GetVariableGroupsToProcess(HashSet<IVariable> displayVariables)
		{
			var toBeProcessed = new List<IVariableGroupExt>();
			var variableGroupIds = new HashSet<int>();

			// First, get a unique list of all the variable group ids.
			foreach(var v in displayVariables)
			{
				variableGroupIds.Add(v.VariableGroupId);
			}

			// Then, look up the corresponding variable groups for
			// each id and add them to the list.
			foreach(var vgid in variableGroupIds)
			{
				toBeProcessed.Add(_variableGroups[vgid]);
			}
			return toBeProcessed;
		}

        static HashSet<IVariable> GetAllVariables(IEnumerable<IVariableGroupExt> displayVariableGroups)
		{
			var displayVariables = new HashSet<IVariable>();
			foreach(var group in displayVariableGroups)
			{
				foreach(var variable in group.Variables)
				{
					displayVariables.Add(variable);
				}
			}
			return displayVariables;
		}

        IList<IVariableGroupExt> ProcessVariableGroups(IEnumerable<IVariableGroupExt> toBeProcessed, ExecutionExpressionContext context, HashSet<IVariable> displayVariables)
		{
			IList<IVariableGroupExt> newGroups = new List<IVariableGroupExt>();
			foreach(var group in toBeProcessed)
			{
				var consolidationExpression = group.ConsolidatedVariableGroupExpression;
                if(consolidationExpression != null && !context.ProcessedVariableGroupIds.Contains(group.VariableGroupId))
				{
					ProcessExpression(context, displayVariables, newGroups, new VariableAssignmentExpression("vg" + group.VariableGroupId, consolidationExpression));
					context.ProcessedVariableGroupIds.Add(group.VariableGroupId);
				}
			}
			return newGroups;
		}

		void ProcessExpression(ExecutionExpressionContext context, HashSet<IVariable> displayVariables, 
                               IList<IVariableGroupExt> toBeProcessed, VariableAssignmentExpression expression)
		{
			context.Expressions.Add(expression);

			foreach(var dependentVariable in expression.Expression.DependentVariables.Values)
			{
				var vgid = dependentVariable.VariableGroupId;
				if (!displayVariables.Contains(dependentVariable))
				{
					context.ExternalVariablesHashSet.Add(dependentVariable);
					// If it's not on the same page, add its variable group to the
					// list of variable groups to be processed.
					IVariableGroupExt group;
					if (_variableGroups.TryGetValue(vgid, out group) &&
						!toBeProcessed.Contains(group))
					{
						toBeProcessed.Add(group);
					}
				}
			}
		}
	}
}
