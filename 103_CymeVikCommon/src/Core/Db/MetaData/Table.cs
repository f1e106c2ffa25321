/*
 * Models one database table by name and compares its schema with another table's. It reads
 * metadata from INFORMATION_SCHEMA through the SqlExecutor. Columns and Constraints are each
 * loaded by one query on first access and then cached for the object's lifetime. Building each
 * constraint runs further queries for key columns or check clauses. GetDifference compares columns
 * first and looks at constraints only when the columns agree, returning an accumulated text report
 * or null. Each column and constraint is paired with its counterpart through
 * CollectionUtils.GetIndex on the other table's list.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlTypes;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Db.MetaData
{
    public sealed class Table
    {
        /// <summary>
        /// Passed to every Constraint this table creates, and those constraints run their own
        /// queries with it.
        /// </summary>
        private SqlExecutor _executor;
        private string _name;
        private IList _columns;
        private IList _constraints;

        public IList Columns
        {
            get
            {
                // A null field means the list is not loaded yet. A table with no columns still
                // caches an empty list, so it is queried only once.
                if (_columns == null)
                {
                    SelectColumns();
                }

                return _columns;
            }
        }

        public IList Constraints
        {
            get
            {
                if (_constraints == null)
                {
                    SelectConstraints();
                }

                return _constraints;
            }
        }

        public string Name
        {
            get { return _name; }
        }

        public Table(SqlExecutor executor, string name)
        {
            _executor = executor;
            _name = name;
        }

        /// <summary>
        /// Column differences take precedence: if any column differs, constraint differences are
        /// not reported, even when both differ.
        /// </summary>
        public string GetDifference(Table otherTable)
        {
            // First check the columns.
            string diffs = GetColumnDifferences(otherTable);

            if (diffs != null)
            {
                return diffs;
            }

            // Then check the constraints.
            diffs = GetConstraintDifferences(otherTable);

            if (diffs != null)
            {
                return diffs;
            }

            return null;
        }

        private string GetColumnDifferences(Table otherTable)
        {
            string diffs = string.Empty;

            // A count mismatch skips the per-column report, so a table with one extra column
            // yields only this line.
            if (Columns.Count != otherTable.Columns.Count)
            {
                return string.Format("\n* Table column count mismatch for table: {0}.",
                            _name);
            }

            // Unlike the count check, this loop keeps going and appends one line for each missing
            // or differing column.
            foreach (Column column in Columns)
            {
                // Searches the other table's list instead of taking the same position; -1 means
                // the column has no counterpart.
                int index = CollectionUtils.GetIndex(otherTable.Columns, column);

                if (index == -1)
                {
                    diffs = diffs + string.Format("\n* Could not find column {0} in table {1}.",
                                column.Name, _name);
                    continue;
                }

                Column otherColumn = (Column)otherTable.Columns[index];
                string columnDiffs = column.GetDifference(otherColumn);

                if (columnDiffs != null)
                {
                    diffs = diffs + string.Format("\n* Column {0} doesn't match for table {1} {2}: ",
                            column.Name, _name, columnDiffs);
                }
            }

            // diffs starts empty, so an empty string after the loop means every column matched,
            // and null is returned.
            if (StringUtils.IsEmpty(diffs))
            {
                return null;
            }

            return diffs;
        }

        private string GetConstraintDifferences(Table otherTable)
        {
            string diffs = string.Empty;

            if (Constraints.Count != otherTable.Constraints.Count)
            {
                return string.Format("Table constraint count mismatch for table {0}",
                            _name);
            }

            // Constraints are found by name, so a constraint renamed in the other table is
            // reported as not found rather than as a mismatch.
            foreach (Constraint myConstraint in Constraints)
            {
                int index = CollectionUtils.GetIndex(otherTable.Constraints, myConstraint);

                if (index == -1)
                {
                    diffs = diffs + string.Format("\n* Could not find constraint {0} in table {1}",
                        myConstraint.Name, _name);
                    continue;
                }

                Constraint otherConstraint = (Constraint)otherTable.Constraints[index];
                // The call is virtual, so a CheckConstraint also compares its clause text.
                string constraintDiffs = myConstraint.GetDifference(otherConstraint);

                if (constraintDiffs != null)
                {
                    diffs = diffs + string.Format("\n* Constraint {0} doesn't match for table {1}: {2}",
                       myConstraint.Name, _name, constraintDiffs);
                }
            }

            if (StringUtils.IsEmpty(diffs))
            {
                return null;
            }

            return diffs;
        }

        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private void SelectColumns()
        {
            _columns = new ArrayList();

            // ORDINAL_POSITION is cast to INT in SQL so that the unboxing cast to int below
            // matches the value's runtime type. Rows are ordered by position, which becomes the
            // order of the list.
            string sql = "SELECT COLUMN_NAME, CAST(ORDINAL_POSITION AS INT) AS ORDINAL_POSITION, " +
                "DATA_TYPE, COLUMN_DEFAULT, IS_NULLABLE, CHARACTER_MAXIMUM_LENGTH, " +
                "NUMERIC_PRECISION, NUMERIC_SCALE, DATETIME_PRECISION, DOMAIN_NAME " +
                "FROM INFORMATION_SCHEMA.COLUMNS " +
                "WHERE TABLE_NAME='" + EscapeSqlLiteral(_name) + "' ORDER BY ORDINAL_POSITION";

            DataSet ds = _executor.Select(sql);

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                string name = (string)row["COLUMN_NAME"];
                int ordinalPosition = (int)row["ORDINAL_POSITION"];
                string dataType = (string)row["DATA_TYPE"];

                // Defaults and Domains are deprecated features in SQL 2000
                string columnDefault = row["COLUMN_DEFAULT"] == DBNull.Value ? "" : (string)row["COLUMN_DEFAULT"];
                string isNullable = (string)row["IS_NULLABLE"];
                // As with the default, a NULL domain becomes an empty string, so NULL and empty
                // cannot be told apart when columns are compared.
                string domainName = row["DOMAIN_NAME"] == DBNull.Value ? "" : (string)row["DOMAIN_NAME"];
                
                // Each nullable number maps DBNull to SqlInt32.Null. The casts unbox the exact
                // stored type first (byte for numeric precision, short for datetime precision) and
                // then widen to int, because unboxing such a value straight to int throws.
                SqlInt32 characterMaximumLength = row["CHARACTER_MAXIMUM_LENGTH"] == DBNull.Value ? 
                    SqlInt32.Null : (SqlInt32)(int)row["CHARACTER_MAXIMUM_LENGTH"];

                SqlInt32 numericPrecision = row["NUMERIC_PRECISION"] == DBNull.Value ? 
                    SqlInt32.Null : (SqlInt32)(int)(byte)row["NUMERIC_PRECISION"];

                SqlInt32 numericScale = row["NUMERIC_SCALE"] == DBNull.Value ? 
                    SqlInt32.Null : (SqlInt32)(int)row["NUMERIC_SCALE"];

                SqlInt32 dateTimePrecision = row["DATETIME_PRECISION"] == DBNull.Value ? 
                    SqlInt32.Null : (SqlInt32)(int)(short)row["DATETIME_PRECISION"];

                Column column = new Column(name, ordinalPosition, Column.GetSqlDbType(dataType), columnDefault,
                    isNullable, domainName, characterMaximumLength, numericPrecision, numericScale, dateTimePrecision);

                _columns.Add(column);
            }
        }

        private void SelectConstraints()
        {
            // The list is ordered by constraint name. The 256 only pre-sizes the list and is not a
            // limit.
            _constraints = new ArrayList(256);

            string sql = "SELECT CONSTRAINT_NAME, CONSTRAINT_TYPE " +
                "FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE TABLE_NAME = '"
                + EscapeSqlLiteral(_name) + "' ORDER BY CONSTRAINT_NAME";

            DataSet ds = _executor.Select(sql);

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                string constraintName = (string)row["CONSTRAINT_NAME"];
                string constraintType = (string)row["CONSTRAINT_TYPE"];

                // Type names are compared by upper-casing both sides. PRIMARY KEY and UNIQUE use
                // the base Constraint, while foreign keys and checks use subclasses that load
                // extra data.
                if (constraintType.ToUpper() == ConstraintType.PRIMARY_KEY.Name.ToUpper())
                {
                    Constraint primaryKeyConstraint = new Constraint(_executor, ConstraintType.PRIMARY_KEY, constraintName);
                    _constraints.Add(primaryKeyConstraint);
                }
                else if (constraintType.ToUpper() == ConstraintType.FOREIGN_KEY.Name.ToUpper())
                {
                    ForeignKey foreignKeyConstraint = new ForeignKey(_executor, constraintName);
                    _constraints.Add(foreignKeyConstraint);
                }
                else if (constraintType.ToUpper() == ConstraintType.UNIQUE.Name.ToUpper())
                {
                    Constraint uniqueConstraint = new Constraint(_executor, ConstraintType.UNIQUE, constraintName);
                    _constraints.Add(uniqueConstraint);
                }
                else if (constraintType.ToUpper() == ConstraintType.CHECK.Name.ToUpper())
                {
                    CheckConstraint checkConstraint = new CheckConstraint(_executor, constraintName);
                    _constraints.Add(checkConstraint);
                }
                else
                {
                    // Any other type string stops the loading of the whole constraint list.
                    throw new CodeException("Found unexpected constraint type: " + constraintType);
                }
            }
        }
    }
}
