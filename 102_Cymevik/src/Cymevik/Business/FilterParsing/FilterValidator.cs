/*
 * Checks a filter predicate by building a throwaway SQL batch and passing it to
 * FilterDAO.TestFilterString, whose returned string is passed back unchanged. The batch declares a
 * table variable with one column per variable alias, typed from its VariableType, then selects
 * from that table with the caller's predicate as the WHERE clause.
 */
using System.Text;
using System.Collections;
using CymeVik.Data.Dao;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.FilterParsing
{
    public sealed class FilterValidator
    {
        #region Private Constructors

        private FilterValidator()
        {
        }

        #endregion

        #region Public Methods

        public static string Validate(IDictionary variableAliasTypes, string predicate)
        {
            string filterTestSql = CreateTestTableDeclaration(variableAliasTypes);
            filterTestSql += " SELECT * FROM " + TEST_TABLE_NAME + " WHERE " + predicate;

            return FilterDAO.TestFilterString(filterTestSql);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Each key must be a string and each value a VariableType, or the casts throw
        /// InvalidCastException. A type that is not numeric, Date or text/document/memo throws
        /// CodeException, so no SQL is produced.
        /// </summary>
        private static string CreateTestTableDeclaration(IDictionary variableAliasTypes)
        {
            StringBuilder filterTestSql = new StringBuilder("DECLARE " + TEST_TABLE_NAME + " TABLE(");

            foreach (DictionaryEntry entry in variableAliasTypes)
            {
                string variableAlias = (string)entry.Key;
                VariableType variableType = (VariableType)entry.Value;
                filterTestSql.Append(variableAlias);

                if (variableType.HasNumericValue())
                {
                    filterTestSql.Append(" INT,");
                }
                else if (variableType == VariableType.Date)
                {
                    filterTestSql.Append(" DATETIME,");
                }
                else if (variableType.IsTextDocumentOrMemo())
                {
                    // No rows are ever inserted into the table, so a one-character column is
                    // enough to give the predicate a string-typed column to compare against.
                    filterTestSql.Append(" CHAR(1),");
                }
                else
                {
                    throw new CodeException("Unexpected VariableType: " + variableType);
                }
            }

            // Every column is appended with a trailing comma, so the last character is cut off
            // before the closing parenthesis.
            filterTestSql.Length = filterTestSql.Length - 1; //remove trailing comma
            filterTestSql.Append(") ");
            return filterTestSql.ToString();
        }
        #endregion

        #region Private Fields

        private const string TEST_TABLE_NAME = "@Test";

        #endregion
    }
}
