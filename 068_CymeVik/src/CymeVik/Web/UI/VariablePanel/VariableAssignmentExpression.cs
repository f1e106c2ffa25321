/*
 * Pairs an optional variable id with a variable expression. Both are set only through the
 * constructor, and a null id is accepted.
 */
using CymeVik.Business.ProjectsNS.ExpressionsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.VariablePanel
{
	public class VariableAssignmentExpression
	{
		public VariableExpression Expression
		{
			get;
			private set;
		}

		public int? VariableId
		{
			get;
			private set;
		}

		public VariableAssignmentExpression(int? variableId, VariableExpression expression)
		{
			this.VariableId = variableId;
			this.Expression = expression;
		}
	}
}
