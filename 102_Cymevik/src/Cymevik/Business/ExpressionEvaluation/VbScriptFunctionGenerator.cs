namespace CymeVik.Business.ExpressionEvaluation
{
	using CymeVik.Business.DataSet;
	using CymeVik.Data.Xsd;
	using Common.Core.Enums;

	/// <summary>
	/// Generates VBScript functions
	/// </summary>
	public class VbScriptFunctionGenerator
	{
		#region Constructors

		private VbScriptFunctionGenerator()
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Generates recoded variable script.
		/// </summary>
		/// <param name="functionName">Name of the function.</param>
		/// <param name="recodedVariable">The recoded variable.</param>
		/// <returns></returns>
		public static string GenerateRecodedVariableScript(string functionName, RecodedVariable recodedVariable)
		{
			// The generated function takes no parameters, so V1 must be defined in the script
			// scope where the function runs.
			string script = ("Function " + functionName + "()" + "\r\n");

			script += CreateConditionalBlock(recodedVariable, functionName);

			script += "\r\nEnd Function\r\n";


			return script;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Creates the conditional block for the recoded variable.
		/// </summary>
		/// <param name="recodedVariable">The recoded variable.</param>
		/// <param name="functionName">Name of the function.</param>
		/// <returns></returns>
		private static string CreateConditionalBlock(RecodedVariable recodedVariable, string functionName)
		{
			// With no recoded values the function passes V1 through unchanged, so no If block is
			// emitted.
			if (recodedVariable.RecodedVariableValues.Count == 0)
			{
				return (functionName + " = V1");
			}

			string conditionScript = "";

			bool isFirstIf = true;

			foreach (RecodedVariableValue recodedVariableValue in recodedVariable.RecodedVariableValues.Values)
			{
				// Any type other than numeric is treated as a pick list.
				if (recodedVariable.VariableTypeId == (int)VariableType.NUMERIC.IntValue)
				{
					conditionScript += CreateIdConditionalBlockForNumber(functionName, recodedVariableValue, isFirstIf);
				}
				else
				{
					conditionScript += CreateIdConditionalBlockForPickList(functionName, recodedVariableValue, isFirstIf);
				}

				// Only the first branch opens with If; every later branch must be ElseIf so the
				// single End If closes the whole chain.
				isFirstIf = isFirstIf && conditionScript.Length == 0;
			}

			// Values matching no branch fall through to V1 unchanged.
			conditionScript += "\r\n\tElse\r\n\t\t" + functionName + " = V1\r\n\tEnd If";

			return conditionScript;
		}

		/// <summary>
		/// Creates the id conditional block for pick list.
		/// </summary>
		/// <param name="functionName">Name of the function.</param>
		/// <param name="recodedVariableValue">The recoded variable value.</param>
		/// <param name="isFirstIf">if set to <c>true</c> [is first if].</param>
		/// <returns></returns>
		private static string CreateIdConditionalBlockForPickList(string functionName, RecodedVariableValue recodedVariableValue, bool isFirstIf)
		{
			string script = "";

			foreach (DataSetDataSet.RecodedVariableValueElementRow valueElementRow in recodedVariableValue.GetRecodedValueElementRows)
			{
				if (isFirstIf)
				{
					script += "\r\n\tIf V1 = " + valueElementRow.VariablePickListElementValue + " Then\r\n\t\t" + functionName + " = " + recodedVariableValue.CodedVariableValue;
				}
				else
				{
					script += "\r\n\tElseIf V1 = " + valueElementRow.VariablePickListElementValue + " Then\r\n\t\t" + functionName + " = " + recodedVariableValue.CodedVariableValue;
				}

				// A recoded value with several choices emits one ElseIf per choice, each assigning
				// the same coded value; if it has no element rows it emits nothing and isFirstIf
				// stays as passed.
				isFirstIf = false;
			}

			return script;
		}

		/// <summary>
		/// Creates the conditional block for number.
		/// </summary>
		/// <param name="functionName">Name of the function.</param>
		/// <param name="recodedVariableValue">The recoded variable value.</param>
		/// <param name="isFirstIf">if set to <c>true</c> [is first if].</param>
		/// <returns></returns>
		private static string CreateIdConditionalBlockForNumber(string functionName, RecodedVariableValue recodedVariableValue, bool isFirstIf)
		{
			string script = "";

			foreach (DataSetDataSet.RecodedVariableValueElementRow valueElementRow in recodedVariableValue.GetRecodedValueElementRows)
			{
				if (isFirstIf)
				{
					// Both bounds are inclusive, so a value on a shared edge, e.g. 10 in 0-10 and
					// 10-20, takes the earlier range's code because ElseIf stops at the first
					// match.
					script += "\r\n\tIf V1 >= " + valueElementRow.BeginValue + " AND V1 <=" + valueElementRow.EndValue + " Then\r\n\t\t" + functionName + " = " + recodedVariableValue.CodedVariableValue;
				}
				else
				{
					script += "\r\n\tElseIf V1 >= " + valueElementRow.BeginValue + " AND V1 <=" + valueElementRow.EndValue + " Then\r\n\t\t" + functionName + " = " + recodedVariableValue.CodedVariableValue;
				}

				isFirstIf = false;
			}

			return script;
		}

		#endregion
	}
}
