using System.Text;
using CymeVik.Business.Filters;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;

namespace CymeVik.Business.FilterParsing
{
	/// <summary>
	/// Turns a user filter into an SQL condition. It uppercases the text, switches double quotes to
	/// single quotes, and wraps each V-number alias in a CAST that matches its variable type.
	/// </summary>
	public sealed class FilterParser
	{
		private Filter _filter;

		public FilterParser(Filter filter)
		{
			_filter = filter;
		}

		public string ProcessFilter(string filterExpression)
		{
			// Because of ToUpper, both aliases and quoted literals are compared in upper case.
			string expression = filterExpression.Trim().ToUpper();

			// our expressions use double-quotes so we need to change to single-quotes for SQL
			expression = expression.Replace("\"", "'");

			System.Collections.IDictionary variableAliasTypes = CreateVariableAliasTypes();
			expression = AddCastsToVariableAliases(variableAliasTypes, expression);

			string invalidErrorMessage = FilterValidator.Validate(variableAliasTypes, expression);
			if (invalidErrorMessage != null) throw new ParseException("Invalid Filter: " + invalidErrorMessage);

			return(expression);
		}

		private System.Collections.IDictionary CreateVariableAliasTypes()
		{
			System.Collections.IDictionary variableAliasTypes = new System.Collections.Hashtable();

			// Rows that are deleted or detached are skipped, because their column values can't be
			// read. A duplicate alias among live rows makes Add throw.
			foreach(FilterDataSet.FilterVariableRow filterVariableRow in _filter.FilterDataSet.FilterVariable)
			{
				if (filterVariableRow.RowState == System.Data.DataRowState.Deleted ||
					filterVariableRow.RowState == System.Data.DataRowState.Detached)
					continue;

				variableAliasTypes.Add(filterVariableRow.DataSetVariableAlias, VariableType.GetByInt(filterVariableRow.VariableTypeId));
			}

			return(variableAliasTypes);
		}

		// find alias and create CAST()ed output for it.
		private string AddCastsToVariableAliases(System.Collections.IDictionary variableAliasTypes, string expression)
		{
			StringBuilder parsedExpressionBuilder = new StringBuilder(expression.Length);

			bool isQuoted     = false;
			bool isVariableId = false;
			string variableId = string.Empty;

			// traverse input
			for(int i = 0 ; i < expression.Length ; ++i)
			{
				// if it is a quote then flip the active state of variableAlias detection.
				if (expression[i] == '\'') isQuoted = !isQuoted;

				// The letter V only starts an alias outside a quoted literal. The digits that
				// follow it are collected until the next character is not a digit.
				if (!isQuoted && !isVariableId && expression[i] == 'V')
				{
					// if we are at the end then it is an invalid alias!
					if (i == expression.Length - 1)
						return("Expression contains an Invalid alias (V).");

					variableId    = "V";
					isVariableId  = true;
				}

				// if we are looking at an alias then append the incoming character
				else if (isVariableId)
				{
					// if we are at the end of an expression, or the next character isn't a number
					// we need to wrap the alias in a CAST clause
					if (i == expression.Length - 1 || !char.IsNumber(expression[i+1]))
					{
						// The alias is emitted once its last digit is seen. For example, "V12>3"
						// becomes "CAST(V12 AS DECIMAL(9,3))>3" for a numeric variable.
						isVariableId = false;
						variableId += expression[i];
						string aliasCast = GetAliasCast(variableAliasTypes, variableId);

						parsedExpressionBuilder.Append(aliasCast);
					}
					
					// we already checked next character, so if this is a number keep building the alias ID.
					else if (char.IsNumber(expression[i]))
						variableId += expression[i];
				}
				else
					parsedExpressionBuilder.Append(expression[i]);
			}

			return parsedExpressionBuilder.ToString();
		}

		// Result is going to be wrapped as: CAST(V1001 AS <type>), so if the variable is a textMemoDocHyper type, we don't need to cast
		private string GetAliasCast(System.Collections.IDictionary variableAliasTypes, string variableAlias)
		{
			// Aliases must match the uppercase form stored in the table, because the lookup is
			// case-sensitive.
			object variableTypeObject = variableAliasTypes[variableAlias];

			if (variableTypeObject == null) 
				throw new ParseException("Expression contains an invalid Variable Alias: " + variableAlias);

			VariableType variableType = (VariableType) variableTypeObject;

			if (variableType.HasNumericValue())
			{
				// DECIMAL(9,3) holds values up to 999999.999.
				return "CAST(" + variableAlias + " AS DECIMAL(9,3))";
			}
			else if (variableType == VariableType.Date)
			{
				return "CAST(" + variableAlias + " AS DATETIME)";
			}
			else if (variableType.IsTextDocumentOrMemo())
			{
				return variableAlias;
			}
			else
				throw new CodeException("Unexpected VariableType: " + variableType);
		}
	}
}
