/*
 * Checks a filter predicate by building a batch that declares a table variable with one column per
 * alias and selects from it with the predicate as the WHERE clause, then passes the batch to
 * FilterDAO.TestFilterString. The result string is returned as is; FilterProcessor treats null as
 * valid. Column types only mirror each alias's broad kind, so the test catches SQL and type errors
 * rather than checking data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Validation;
using CymeVik.Core;
using CymeVik.Data.Dao;

namespace CymeVik.Business.DataSetNS.Filters.FilterParsing
{
    public static class FilterValidator
    {
        private const string TestTableName = "@Test";

        public static string Validate(IDictionary<string, VariableType> variableAliasTypes, string predicate)
        {
            return FilterDAO.TestFilterString(CreateTestTableDeclaration(variableAliasTypes) +
                                              " SELECT * FROM " + TestTableName + " WHERE " + predicate);
        }

        private static string CreateTestTableDeclaration(IDictionary<string, VariableType> variableAliasTypes)
        {
            // With no aliases no column list can be declared, so a filter over a data set with no
            // live variables always fails here.
            if (variableAliasTypes.Count == 0)
            {
                throw new ParseException("Filter must use at least one variable",
                    ErrorDefinition.General.UnexpectedError.ToError("Filter must use at least one variable"),
                    new ValidationMessage(ErrorCode.FilterMustUseAtLeastOneVariable));
            }
            var sb = new StringBuilder("DECLARE " + TestTableName + " TABLE(");
            foreach (KeyValuePair<string, VariableType> entry in variableAliasTypes)
            {
                string alias = entry.Key;
                VariableType variableType = entry.Value;
                sb.Append(alias);
                if (variableType.HasNumericValue())
                {
                    sb.Append(" INT,");
                }
                else if (variableType == VariableType.Date)
                {
                    sb.Append(" DATETIME,");
                }
                else if (variableType.IsTextDocumentOrMemo())
                {
                    // A one-character column is enough for the test, since only the predicate's
                    // validity is checked, not stored values.
                    sb.Append(" CHAR(1),");
                }
                else
                {
                    throw new Exception("Unexpected VariableType: " + variableType);
                }
            }
            // Drops the comma after the last column; safe because the empty case has already
            // thrown.
            sb.Length = sb.Length - 1;
            sb.Append(") ");
            return sb.ToString();
        }
    }
}
