/*
 * Loads a CHECK constraint's clause text from INFORMATION_SCHEMA.CHECK_CONSTRAINTS when it is
 * constructed, and adds a clause comparison to the base constraint comparison. The base
 * constructor runs first but skips its key column query for CHECK, so the clause query is the only
 * database call made here.
 */
using System.Data;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Db.MetaData
{
    public class CheckConstraint : Constraint
    {
        private readonly string _checkClause;

        public CheckConstraint(SqlExecutor executor, string name)
            : base(executor, ConstraintType.CHECK, name)
        {
            // Single quotes in the name are doubled before it is embedded, so a name like O'Key is
            // sent as 'O''Key'.
            string sql = "SELECT CHECK_CLAUSE FROM INFORMATION_SCHEMA.CHECK_CONSTRAINTS "
                + "WHERE CONSTRAINT_NAME='" + EscapeSqlLiteral(Name) + "'";


            DataSet ds = _executor.Select(sql); 

            // A name with no matching row throws here, so the clause is never left null.
            if (ds.Tables[0].Rows.Count == 0)
            {
                throw new CodeException("No data for check constraint " + Name);
            }

            DataRow row = ds.Tables[0].Rows[0];

            _checkClause = (string)row["CHECK_CLAUSE"];
        }

        public override string GetDifference(object otherConstraintObject)
        {
            CheckConstraint other = (CheckConstraint)otherConstraintObject;
            string baseDiffs = base.GetDifference(other);

            if (baseDiffs != null)
            {
                return baseDiffs;
            }

            // This runs only after the base comparison passes. Clauses are compared as exact
            // strings, so any difference in whitespace or casing counts as a mismatch.
            if (_checkClause != other._checkClause)
            {
                return string.Format(
                    "\n* Constaint's check clauses do not match ({0} vs. {1}) for constraints {2} and {3}",
                    _checkClause, other._checkClause, Name, other.Name);
            }

            return null;
        }
    }
}
