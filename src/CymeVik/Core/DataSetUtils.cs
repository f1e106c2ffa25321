/*
 * Typed read and write helpers over ADO.NET rows and tables, mostly extension methods on DataRow.
 * Getters turn DBNull into null, false or an empty string. The Original-version getters return
 * null or false for Added rows, because those rows have no original values. Setters compare the
 * new value with what the row holds, write it or clear the column to DBNull only when they differ,
 * and return whether they wrote. The overloads that take a user-id column call the plain setter
 * and stamp that column only when it returned true. The table helpers copy rows by position,
 * delete one row by integer key, and trim column names.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;
using System.Linq;

namespace CymeVik.Core
{
    /// <summary>
    /// Static with this-parameters, so the helpers read as row methods, for example
    /// row.GetNullableIntValue(column).
    /// </summary>
    public static class DataSetUtils
    {
        /// <summary>
        /// Two nulls count as equal and one null against a value counts as a change; both versions
        /// must be strings when present.
        /// </summary>
        public static bool AreOriginalAndCurrentStringValuesEqual(this DataRow row, DataColumn column)
        {
            // The row must have an Original version. Reading it on an Added row throws, unlike the
            // GetOriginal getters below, which check RowState first.
            if (row.IsNull(column, DataRowVersion.Original) && row.IsNull(column, DataRowVersion.Current))
            {
                return true;
            }
            // A null on exactly one side means a change: Original DBNull with Current "x" returns
            // false, and so does the reverse.
            if ((row.IsNull(column, DataRowVersion.Original) && !row.IsNull(column, DataRowVersion.Current)) ||
                (!row.IsNull(column, DataRowVersion.Original) && row.IsNull(column, DataRowVersion.Current)))
            {
                return false;
            }

            var originalValue = (string)row[column, DataRowVersion.Original];
            var currentValue = (string)row[column, DataRowVersion.Current];
            // The comparison is ordinal and case-sensitive with no trimming. So "abc" against
            // "Abc" or "abc " reports a change, while SetStringValue would treat "abc " and "abc"
            // as equal.
            return originalValue == currentValue;
        }

        /// <summary>
        /// Throws if no row has the key, because Delete is called on null, and also if more than
        /// one row matches. AcceptChanges commits every pending change in the table, not just this
        /// delete.
        /// </summary>
        public static void DeleteRowAndAcceptChanges(this DataTable table, string keyField, int keyValue)
        {
            // Field<int> runs on every row while SingleOrDefault scans, so a DBNull key in any row
            // throws InvalidCastException even when another row matches. Delete removes an Added
            // row at once and marks any other row as Deleted.
            table.AsEnumerable().SingleOrDefault(t => t.Field<int>(keyField) == keyValue).Delete();
            // After this the row is gone from the table and no longer counts as a pending
            // deletion, so a later data adapter update sends no delete for it.
            table.AcceptChanges();
        }

        /// <summary>
        /// Rows are matched by column position, not name; a source with fewer columns leaves the
        /// remaining destination columns at their defaults.
        /// </summary>
        public static void CopyDataTableRows(DataTable source, DataTable destination)
        {
            // Each source row becomes a new Added row in the destination. If a row fails part way
            // through, the rows already added stay in place.
            foreach (DataRow row in source.Rows)
            {
                // NewRow fills each destination column with its default value, which is what the
                // trailing columns keep when the source is narrower.
                DataRow copyOfRow = destination.NewRow();
                object[] itemArray = row.ItemArray;
                // The ItemArray setter would reject a longer array anyway; checking first gives an
                // error that names the source table. With 5 source columns and 4 destination
                // columns, the first row throws.
                if (itemArray.Length > destination.Columns.Count)
                {
                    throw new Exception("More columns than expected in DataTable: " + source.TableName);
                }
                // Values are converted to the destination column types here, so a value that
                // cannot be converted throws at this step.
                copyOfRow.ItemArray = itemArray;
                // Adding enforces the destination's constraints, so a duplicate primary key throws
                // here.
                destination.Rows.Add(copyOfRow);
            }
        }

        /// <summary>
        /// DBNull and a stored false both give false, so callers cannot tell them apart. A stored
        /// value of another type, such as an int, fails the unboxing cast.
        /// </summary>
        public static bool GetBooleanValue(this DataRow row, DataColumn column)
        {
            if (row.IsNull(column))
            {
                return false;
            }

            return (bool)row[column];
        }

        public static T GetNullableValue<T>(DataRow dataRow, string column)
        {
            // For a value type T a null column fails the cast, so T should be a reference or
            // nullable type.
            return (T)(dataRow.IsNull(column) ? null : dataRow[column]);
        }

        /// <summary>
        /// Same rule as the string-keyed overload. The unboxing cast also needs T to match the
        /// stored type exactly: asking for long from an int column throws, while int? works for
        /// both a stored int and DBNull.
        /// </summary>
        public static T GetNullableValue<T>(this DataRow dataRow, DataColumn column)
        {
            return (T)(dataRow.IsNull(column) ? null : dataRow[column]);
        }

        public static bool GetOriginalBooleanValue(this DataRow row, DataColumn column)
        {
            // An added row has no Original version, so reading it would throw; false is returned
            // instead.
            if (row.RowState == DataRowState.Added)
            {
                return false;
            }
            // A null original also gives false, so false can mean an Added row, a null original or
            // a stored false.
            if (row.IsNull(column, DataRowVersion.Original))
            {
                return false;
            }
            return (bool)row[column, DataRowVersion.Original];
        }

        /// <summary>
        /// Each setter writes only on a real change and returns whether it did, so callers can tell
        /// whether to stamp the last-update user.
        /// </summary>
        public static bool SetBooleanValue(this DataRow row, string column, bool? value)
        {
            // There are four cases. DBNull to a value writes; DBNull to null does nothing; a value
            // to null writes DBNull; a value to a different value writes. Only the last compares
            // values: stored true with value false writes and returns true.
            if (row.IsNull(column))
            {
                if (value != null)
                {
                    row[column] = (bool)value;
                    return true;
                }
            }
            else
            {
                if (value == null)
                {
                    row[column] = DBNull.Value;
                    return true;
                }
                // Unboxing assumes the column stores bool; any other stored type throws
                // InvalidCastException.
                if ((bool)value != (bool)row[column])
                {
                    row[column] = (bool)value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The bool argument converts implicitly to bool?, so the call resolves to the
        /// three-argument DataColumn overload.
        /// </summary>
        public static bool SetBooleanValue(this DataRow row, DataColumn valueColumn, bool value, DataColumn lastUpdateUserIdColumn, int lastUpdateUserId)
        {
            // The user id column is written only when the value changed, so unchanged saves keep
            // the previous editor.
            bool changed = SetBooleanValue(row, valueColumn, value);
            if (changed)
            {
                row[lastUpdateUserIdColumn] = lastUpdateUserId;
            }
            return changed;
        }

        /// <summary>
        /// Accepts null so callers can clear the column. Clearing a non-null value counts as a
        /// change and also stamps the user id.
        /// </summary>
        public static bool SetBooleanValue(this DataRow row, DataColumn valueColumn, bool? value, DataColumn lastUpdateUserIdColumn, int lastUpdateUserId)
        {
            bool changed = SetBooleanValue(row, valueColumn, value);
            if (changed)
            {
                row[lastUpdateUserIdColumn] = lastUpdateUserId;
            }
            return changed;
        }

        /// <summary>
        /// Same logic as the string-keyed overload. A change to one should be mirrored in the other
        /// so that both ways of naming a column behave alike.
        /// </summary>
        public static bool SetBooleanValue(this DataRow row, DataColumn column, bool? value)
        {
            if (row.IsNull(column))
            {
                if (value != null)
                {
                    row[column] = (bool)value;
                    return true;
                }
            }
            else
            {
                if (value == null)
                {
                    row[column] = DBNull.Value;
                    return true;
                }
                if ((bool)value != (bool)row[column])
                {
                    row[column] = (bool)value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// DBNull fails the cast, so nullable columns need GetNullableDateTimeValue.
        /// </summary>
        public static DateTime GetDateTimeValue(this DataRow row, DataColumn column)
        {
            return (DateTime)row[column];
        }

        /// <summary>
        /// DBNull maps to null. Otherwise the stored value must be exactly a DateTime; the other
        /// nullable getters follow the same rule for their own types.
        /// </summary>
        public static DateTime? GetNullableDateTimeValue(this DataRow row, DataColumn column)
        {
            if (row.IsNull(column))
            {
                return null;
            }
            return (DateTime)row[column];
        }

        public static bool SetDateTimeValue(this DataRow row, DataColumn valueColumn, DateTime? value, DataColumn lastUpdateUserIdColumn, int lastUpdateUserId)
        {
            // DateTime.MinValue is below the smallest SQL datetime, so it is stored as
            // SqlDateTime.MinValue instead.
            if (value == DateTime.MinValue)
            {
                // SqlDateTime.MinValue is the smallest value a SQL Server datetime accepts. Only
                // this five-argument overload maps it; the three-argument overload stores
                // DateTime.MinValue unchanged.
                value = SqlDateTime.MinValue.Value;
            }
            bool changed = SetDateTimeValue(row, valueColumn, value);
            if (changed)
            {
                row[lastUpdateUserIdColumn] = lastUpdateUserId;
            }
            return changed;
        }

        public static bool SetDateTimeValue(this DataRow row, DataColumn column, DateTime? value)
        {
            if (row.IsNull(column))
            {
                if (value != null)
                {
                    row[column] = (DateTime)value;
                    return true;
                }
            }
            else
            {
                if (value == null)
                {
                    row[column] = DBNull.Value;
                    return true;
                }
                // DateTime equality compares ticks only and ignores Kind, so the same ticks marked
                // Local and Utc count as equal and nothing is written.
                if ((DateTime)value != (DateTime)row[column])
                {
                    row[column] = (DateTime)value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The cast is an unboxing, so the column must store double; a float or decimal column, or
        /// DBNull, throws.
        /// </summary>
        public static double GetDoubleValue(this DataRow row, DataColumn column)
        {
            return (double)row[column];
        }

        public static double? GetNullableDoubleValue(this DataRow row, DataColumn column)
        {
            if (row.IsNull(column))
            {
                return null;
            }
            return (double)row[column];
        }

        public static bool SetDoubleValue(this DataRow row, DataColumn valueColumn, double? value, DataColumn lastUpdateUserIdColumn, int lastUpdateUserId)
        {
            bool changed = SetDoubleValue(row, valueColumn, value);
            if (changed)
            {
                row[lastUpdateUserIdColumn] = lastUpdateUserId;
            }
            return changed;
        }

        /// <summary>
        /// Same four-case pattern as the bool setter; values are compared only when both sides are
        /// non-null.
        /// </summary>
        public static bool SetDoubleValue(this DataRow row, DataColumn column, double? value)
        {
            if (row.IsNull(column))
            {
                if (value != null)
                {
                    row[column] = (double)value;
                    return true;
                }
            }
            else
            {
                if (value == null)
                {
                    row[column] = DBNull.Value;
                    return true;
                }
                // The comparison is exact: 0.1 + 0.2 against a stored 0.3 counts as different and
                // is written. NaN never equals itself, so setting NaN over a stored NaN writes and
                // returns true.
                if ((double) value != (double) row[column])
                {
                    row[column] = (double) value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The column holds numbers as text; the old text is parsed with NumberStyles.Float in the
        /// current culture and the new value is written with ToString in the same culture.
        /// </summary>
        public static bool SetDoubleOnStringValue(this DataRow row, DataColumn column, double value)
        {
            if (row.IsNull(column))
            {
                // A DBNull column always counts as a change, since value itself cannot be null.
                row[column] = value.ToString();
                return true;
            }
            else
            {
                // Compared as numbers, so "1.0" and 1 count as equal and nothing is written.
                if (value != double.Parse(row[column].ToString(), NumberStyles.Float))
                {
                    // Reaching here means the parsed stored number differed. Stored text that
                    // could not be parsed, including blank text, has already thrown
                    // FormatException.
                    row[column] = value.ToString();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unboxing needs an int column; a short or long column, or DBNull, throws
        /// InvalidCastException.
        /// </summary>
        public static int GetIntValue(this DataRow row, DataColumn column)
        {
            return (int)row[column];
        }

        public static int? GetNullableIntValue(this DataRow row, DataColumn column)
        {
            if (row.IsNull(column))
            {
                return null;
            }
            return (int)row[column];
        }

        public static bool SetIntValue(this DataRow row, DataColumn valueColumn, int? value, DataColumn lastUpdateUserIdColumn, int lastUpdateUserId)
        {
            bool changed = SetIntValue(row, valueColumn, value);
            if (changed)
            {
                row[lastUpdateUserIdColumn] = lastUpdateUserId;
            }
            return changed;
        }

        /// <summary>
        /// The int argument converts to int?, so this overload shares the int? setter's comparison
        /// and user-id stamp.
        /// </summary>
        public static bool SetIntValue(this DataRow row, DataColumn valueColumn, int value, DataColumn lastUpdateUserIdColumn, int lastUpdateUserId)
        {
            bool changed = SetIntValue(row, valueColumn, value);
            if (changed)
            {
                row[lastUpdateUserIdColumn] = lastUpdateUserId;
            }
            return changed;
        }

        public static bool SetIntValue(this DataRow row, DataColumn column, int? value)
        {
            if (row.IsNull(column))
            {
                if (value != null)
                {
                    row[column] = (int)value;
                    return true;
                }
            }
            else
            {
                if (value == null)
                {
                    row[column] = DBNull.Value;
                    return true;
                }
                // Values are compared only once both sides are known to be non-null. A stored 5
                // with value 5 returns false and leaves RowState as it was.
                if ((int) value != (int) row[column])
                {
                    row[column] = (int) value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same four cases as the DataColumn overload, with the column looked up by name.
        /// </summary>
        public static bool SetIntValue(this DataRow row, string column, int? value)
        {
            if (row.IsNull(column))
            {
                if (value != null)
                {
                    row[column] = (int)value;
                    return true;
                }
            }
            else
            {
                if (value == null)
                {
                    row[column] = DBNull.Value;
                    return true;
                }
                if ((int)value != (int)row[column])
                {
                    row[column] = (int)value;
                    return true;
                }
            }
            return false;
        }

        public static long? GetNullableLongValue(this DataRow row, DataColumn column)
        {
            if (row.IsNull(column))
            {
                return null;
            }
            // The column must store long; an int column fails this unboxing cast.
            return (long)row[column];
        }

        public static long GetLongValue(this DataRow row, DataColumn column)
        {
            return (long)row[column];
        }
        
        public static bool SetLongValue(this DataRow row, DataColumn valueColumn, long? value, DataColumn lastUpdateUserIdColumn, int lastUpdateUserId)
        {
            bool changed = SetLongValue(row, valueColumn, value);
            if (changed)
            {
                row[lastUpdateUserIdColumn] = lastUpdateUserId;
            }
            return changed;
        }

        public static bool SetLongValue(this DataRow row, DataColumn column, long? value)
        {
            if (row.IsNull(column))
            {
                if (value != null)
                {
                    row[column] = (long)value;
                    return true;
                }
            }
            else
            {
                if (value == null)
                {
                    row[column] = DBNull.Value;
                    return true;
                }
                if ((long)value != (long)row[column])
                {
                    row[column] = (long)value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An unknown name gives a null column. For an Added row the overload returns null before
        /// reading that column, so a misspelled name goes unnoticed there.
        /// </summary>
        public static int? GetOriginalIntValue(this DataRow row, string columnName)
        {
            DataColumn column = row.Table.Columns[columnName];
            return GetOriginalIntValue(row, column);
        }

        /// <summary>
        /// Returns null both for new rows and for null originals, so the two cases cannot be told
        /// apart.
        /// </summary>
        public static int? GetOriginalIntValue(this DataRow row, DataColumn column)
        {
            if (row.RowState == DataRowState.Added)
            {
                return null;
            }
            if (row.IsNull(column, DataRowVersion.Original))
            {
                return null;
            }
            return (int)row[column, DataRowVersion.Original];
        }

        /// <summary>
        /// Returns null, not DBNull.Value, for a null original, so callers test for null. Deleted
        /// rows still carry their Original version and are read normally.
        /// </summary>
        public static object GetOriginalValue(this DataRow row, DataColumn column)
        {
            if (row.RowState == DataRowState.Added)
            {
                return null;
            }
            if (row.IsNull(column, DataRowVersion.Original))
            {
                return null;
            }
            return row[column, DataRowVersion.Original];
        }
        
        public static short? GetNullableShortValue(this DataRow row, DataColumn column)
        {
            if (row.IsNull(column))
            {
                return null;
            }
            // Unboxing needs a short column; an int column throws even for small values.
            return (short)row[column];
        }

        public static short GetShortValue(this DataRow row, DataColumn column)
        {
            return (short)row[column];
        }

        public static bool SetShortValue(this DataRow row, DataColumn valueColumn, short? value, DataColumn lastUpdateUserIdColumn, int lastUpdateUserId)
        {
            bool changed = SetShortValue(row, valueColumn, value);
            if (changed)
            {
                row[lastUpdateUserIdColumn] = lastUpdateUserId;
            }
            return changed;
        }

        public static bool SetShortValue(this DataRow row, DataColumn column, short? value)
        {
            if (row.IsNull(column))
            {
                if (value != null)
                {
                    row[column] = (short)value;
                    return true;
                }
            }
            else
            {
                if (value == null)
                {
                    row[column] = DBNull.Value;
                    return true;
                }
                if ((short)value != (short)row[column])
                {
                    row[column] = (short)value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// DBNull becomes empty text; a stored value comes back untrimmed.
        /// </summary>
        public static string GetStringValueNeverNull(this DataRow row, DataColumn column)
        {
            string stringValueField = GetStringValue(row, column);
            if (stringValueField == null)
            {
                return "";
            }
            return stringValueField;
        }

        public static string GetStringValue(this DataRow row, DataColumn column)
        {
            if (row.IsNull(column))
            {
                return null;
            }
            return (string)row[column];
        }

        /// <summary>
        /// Looks the column up by name the same way as GetOriginalIntValue and handles unknown
        /// names the same way.
        /// </summary>
        public static string GetOriginalStringValue(this DataRow row, string columnName)
        {
            DataColumn column = row.Table.Columns[columnName];
            return GetOriginalStringValue(row, column);
        }
        
        public static string GetOriginalStringValue(this DataRow row, DataColumn column)
        {
            if (row.RowState == DataRowState.Added)
            {
                return null;
            }
            if (row.IsNull(column, DataRowVersion.Original))
            {
                return null;
            }
            return (string)row[column, DataRowVersion.Original];
        }

        /// <summary>
        /// Trimming and blank handling come from the three-argument overload. So storing " " over
        /// DBNull returns false and leaves the user id alone.
        /// </summary>
        public static bool SetStringValue(this DataRow row, DataColumn valueColumn, string value, DataColumn lastUpdateUserIdColumn, int lastUpdateUserId)
        {
            bool changed = SetStringValue(row, valueColumn, value);
            if (changed)
            {
                row[lastUpdateUserIdColumn] = lastUpdateUserId;
            }
            return changed;
        }
        
        /// <summary>
        /// Values are trimmed and blank or whitespace input clears the column to DBNull; only a
        /// change after trimming counts, so " a" over "a" returns false.
        /// </summary>
        public static bool SetStringValue(this DataRow row, DataColumn column, string value)
        {
            if (row.IsNull(column))
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    row[column] = value.Trim();
                    return true;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    row[column] = DBNull.Value;
                    return true;
                }
                // Both sides are trimmed before comparing, so a stored "a " against value "a"
                // counts as equal, and the stored text keeps its trailing space. The comparison is
                // case-sensitive, so "A" over "a" writes.
                if (value.Trim() != ((string)row[column]).Trim())
                {
                    row[column] = value.Trim();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same rules as the DataColumn overload, with the column found by name.
        /// </summary>
        public static bool SetStringValue(this DataRow row, string column, string value)
        {
            if (row.IsNull(column))
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    row[column] = value.Trim();
                    return true;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    row[column] = DBNull.Value;
                    return true;
                }
                if (value.Trim() != ((string)row[column]).Trim())
                {
                    row[column] = value.Trim();
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Renames columns in place, so lookups by the untrimmed name fail afterwards.
        /// </summary>
        public static void TrimColumnNames(DataSet dataSet)
        {
            foreach (DataTable table in dataSet.Tables)
            {
                foreach (DataColumn column in table.Columns)
                {
                    // Setting ColumnName checks for duplicates. Two names that match after
                    // trimming, such as "Id" and "Id ", make this throw DuplicateNameException
                    // part way through, and earlier renames stay in place.
                    column.ColumnName = column.ColumnName.Trim();
                }
            }
        }
    }
}
