/*
 * Represents a named table constraint and compares two constraints into a readable difference
 * message. Its key columns are read from INFORMATION_SCHEMA.KEY_COLUMN_USAGE, in ordinal order,
 * during construction. GetDifference reports the first mismatch it finds, checking name, type,
 * column count and then each column position, and returns null when all of them agree; subclasses
 * call it before their own checks. Equality and hashing use the name alone, so a table can find
 * the counterpart constraint by name in another table's list.
 */
using System;
using System.Collections;
using System.Data;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Db.MetaData
{
    public class Constraint
    {
        /// <summary>
        /// Filled once by SetColumnNames from the constructor and left empty for CHECK constraints.
        /// OrderedColumns returns this same list object.
        /// </summary>
        private IList _orderedColumnNames = new ArrayList();
        protected SqlExecutor _executor;

        private readonly ConstraintType _type;
        private readonly string _name;

        public Constraint(SqlExecutor executor, ConstraintType type, string name)
        {
            _executor = executor;
            _type = type;
            _name = name;

            // Runs a database query from inside the constructor, so the executor must be ready
            // before any constraint is built.
            SetColumnNames();
        }

        public ConstraintType Type
        {
            get { return _type; }
        }

        public string Name
        {
            get { return _name; }
        }

        public IList OrderedColumns
        {
            get { return _orderedColumnNames; }
        }

        public virtual string GetDifference(object otherConstraintObject)
        {
            Constraint otherConstraint = (Constraint)otherConstraintObject;

            if (_name != otherConstraint._name)
            {
                return string.Format("\n\t- Constraint names do not match: {0} vs. {1}",
                    _name, otherConstraint._name);
            }

            if (_type != otherConstraint._type)
            {
                return string.Format("\n\t- Constraint type mismatch ({0} vs. {1}) for constraints {2} and {3}.",
                    _type, otherConstraint._type, _name, otherConstraint._name);
            }

            // Counts are compared first so that the indexed loop below never reads past the end of
            // the other list.
            if (_orderedColumnNames.Count != otherConstraint._orderedColumnNames.Count)
            {
                return string.Format("\n\t- Column count mismatch for constraints {0} and {1}.",
                    _name, otherConstraint._name);
            }

            // Order matters: columns (A,B) compared with (B,A) report a mismatch at index 0.
            for (int index = 0; index < _orderedColumnNames.Count; index++)
            {
                string name1 = (string)_orderedColumnNames[index];
                string name2 = (string)otherConstraint._orderedColumnNames[index];

                if (name1 != name2)
                {
                    return string.Format("\n\t- Constraint column name mismatch ({0} vs. {1}) for constraints {2} and {3}.",
                        name1, name2, _name, otherConstraint._name);
                }
            }

            return null;
        }

        protected static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private void SetColumnNames()
        {
            // CHECK constraints skip the key column query and keep an empty list; CheckConstraint
            // compares its clause instead.
            if (_type == ConstraintType.CHECK)
            {
                return;
            }

            string sql = "SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE " +
                "WHERE CONSTRAINT_NAME='" + EscapeSqlLiteral(_name) + "' ORDER BY ORDINAL_POSITION";

            DataSet ds = _executor.Select(sql);

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                string columnName = (string)row["COLUMN_NAME"];
                _orderedColumnNames.Add(columnName);
            }
        }

        public override bool Equals(object otherObject)
        {
            // Only the name is compared, so two constraints with the same name but different types
            // or columns are equal.
            Constraint other = (Constraint)otherObject;

            if (_name == other._name)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return _name.GetHashCode();
        }
    }
}
