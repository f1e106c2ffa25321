/*
 * Pairs an executable variable expression with what the generated addCalculation call needs: a
 * unique id, an optional variable id and whether missing values are included.
 */
using CymeVik.Business.Variables;

namespace CymeVik.Web.UI.VariablePanel
{
	public class VariableAssignmentExpression
	{
	    public string UniqueId { get; private set; }
		public VariableExpression Expression { get; private set; }
		public bool IncludeMissingValues { get; private set; }
		public int? VariableId { get; private set; }

		public VariableAssignmentExpression(string uniqueId, VariableExpression expression)
		{
			Expression = expression;
			// The fixed suffix is always appended, so a null uniqueId still yields &UNIQUE&.
			UniqueId = uniqueId + "&UNIQUE&";
		}

		[System.Obsolete]
		public VariableAssignmentExpression(int? variableId, VariableExpression expression)
		{
			VariableId = variableId;
			Expression = expression;
		}

		public VariableAssignmentExpression(IVariableExt numericCalculation)
		{
			VariableId = numericCalculation.VariableId;
			Expression = numericCalculation.VariableExpression;
			IncludeMissingValues = numericCalculation.IncludeMissingValuesForExpression;
			// Built from a numeric calculation, the UniqueId is its Code without the suffix.
			UniqueId = numericCalculation.Code;
		}
    }
}
