/*
 * Builds and reads ADO.NET objects for stored-procedure calls against SQL Server. It covers the
 * session isolation level, commands bound to a connection and transaction, typed SqlParameter
 * objects, typed reads from a SqlDataReader and from output parameters, and transaction and
 * exception handling. A caller creates a command with CreateSqlCommand, adds parameters from the
 * Create*Param methods, executes it, then reads row columns with the Read* methods or output
 * values with the Get*FromOutputParameter methods. The output getters find parameters by the same
 * "@"-prefixed name the creators give them. The class holds no state besides its NLog logger, and
 * the HandleSqlException overloads always end by throwing CymeVikException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using NLog;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Data.Core
{
    /// <summary>
    /// Every parameter creator names the parameter "@" plus the given name, and most also set
    /// SourceColumn to that name so a DataRow value can be bound to it.
    /// </summary>
    public static class SqlUtil
    {
        /// <summary>
        /// Sends a SET TRANSACTION ISOLATION LEVEL statement over the connection, which must
        /// already be open. The setting lasts for the session, so later transactions on the same
        /// connection keep it until it is set again. Only the four listed levels are accepted:
        /// Chaos, Snapshot and Unspecified reach the default branch and throw before anything is
        /// sent.
        /// </summary>
        public static void SetIsolationLevel(SqlConnection connection, IsolationLevel isolationLevel)
        {
            SqlCommand command;
            switch (isolationLevel)
            {
                case IsolationLevel.ReadCommitted:
                    command = new SqlCommand("SET TRANSACTION ISOLATION LEVEL READ COMMITTED", connection);
                    break;
                case IsolationLevel.ReadUncommitted:
                    command = new SqlCommand("SET TRANSACTION ISOLATION LEVEL READ UNCOMMITTED", connection);
                    break;
                case IsolationLevel.RepeatableRead:
                    command = new SqlCommand("SET TRANSACTION ISOLATION LEVEL REPEATABLE READ", connection);
                    break;
                case IsolationLevel.Serializable:
                    command = new SqlCommand("SET TRANSACTION ISOLATION LEVEL SERIALIZABLE", connection);
                    break;
                default:
                    throw new Exception("Unexpected Isolation Level: " + isolationLevel);
            }

            // The command is created without a transaction, so if the connection already has a
            // pending local transaction SqlClient rejects this call with
            // InvalidOperationException; it has to run before BeginTransaction.
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Restores READ COMMITTED, so a connection switched to another level for one unit of work
        /// does not carry that level into the next.
        /// </summary>
        public static void SetIsolationLevelToDefault(SqlConnection connection)
        {
            SetIsolationLevel(connection, IsolationLevel.ReadCommitted);
        }

        #region CREATE SQL COMMAND HELPER METHODS

        /// <summary>
        /// Binds the procedure to the connection and transaction held by the context, so the call
        /// joins that transaction; with CommandType.StoredProcedure the name is the whole command
        /// text.
        /// </summary>
        public static SqlCommand CreateSqlCommand(string storedProcedureName, SqlContext context)
        {
            return new(storedProcedureName, context.Connection, context.Transaction) { CommandType = CommandType.StoredProcedure };
        }

        /// <summary>
        /// Connection and transaction may both be left null and assigned to the command later,
        /// before it is executed.
        /// </summary>
        public static SqlCommand CreateSqlCommand(string storedProcedureName, SqlConnection connection = null, SqlTransaction transaction = null)
        {
            return new(storedProcedureName, connection, transaction) { CommandType = CommandType.StoredProcedure };
        }

        #endregion

        #region CREATE SQL PARAMETER HELPER METHODS

        /// <summary>
        /// Valueless form: isOutput makes the direction InputOutput so the procedure can write a
        /// value back that is readable after execution. The size is the type's byte width (8 for
        /// bigint), and the other fixed-width creators follow the same pattern.
        /// </summary>
        public static SqlParameter CreateBigIntParam(string columnName, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.BigInt, 8, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            return param;
        }

        public static SqlParameter CreateBigIntParam(string columnName, long value, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.BigInt, 8, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            param.Value = value;

            return param;
        }

        /// <summary>
        /// A null value is sent as DBNull.Value, which the server sees as NULL; every Nullable
        /// creator below handles null the same way.
        /// </summary>
        public static SqlParameter CreateNullableBigIntParam(string columnName, long? value, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.BigInt, 8, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            if (!value.HasValue)
            {
                param.Value = DBNull.Value;
            }
            else
            {
                param.Value = value.Value;
            }

            return param;
        }

        /// <summary>
        /// The size is sizeof(int) * 4, that is 4 * 4 = 16 bytes, for a fixed-length binary value.
        /// </summary>
        public static SqlParameter CreateBinaryPointerParam(string columnName, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.Binary, sizeof(int) * 4, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            return param;
        }

        public static SqlParameter CreateBinaryPointerParam(string columnName, SqlBinary value, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.Binary, sizeof(int) * 4, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            param.Value = value;

            return param;
        }

        public static SqlParameter CreateBitParam(string columnName, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.Bit, 1, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            return param;
        }

        /// <summary>
        /// The bool is sent as byte 1 or 0 rather than as a bool, so true becomes 1.
        /// </summary>
        public static SqlParameter CreateBitParam(string columnName, bool value, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.Bit, 1, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            param.Value = value ? (byte)1 : (byte)0;

            return param;
        }

        public static SqlParameter CreateNullableBitParam(string columnName, bool? value, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.Bit, 1, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            if (!value.HasValue)
            {
                param.Value = DBNull.Value;
            }
            else
            {
                param.Value = value.Value ? (byte)1 : (byte)0;
            }

            return param;
        }

        /// <summary>
        /// A single char with size 1; unlike the string overload below, this one has no null case.
        /// </summary>
        public static SqlParameter CreateCharParam(string columnName, char value, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.Char, 1, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            param.Value = value;

            return param;
        }

        /// <summary>
        /// The caller chooses the width. A null string becomes DBNull.Value, while an empty string
        /// is passed through as it is.
        /// </summary>
        public static SqlParameter CreateCharParam(string columnName, int size, string value, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.Char, size, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            if (value == null)
            {
                param.Value = DBNull.Value;
            }
            else
            {
                param.Value = value;
            }

            return param;
        }

        /// <summary>
        /// Sends the distinct values as a table-valued parameter built by CreateIntListDataTable; a
        /// null or empty list leaves Value null instead of an empty table.
        /// </summary>
        public static SqlParameter CreateDataTableParam(string columnName, IList<int> intList)
        {
            return new SqlParameter("@" + columnName, SqlDbType.Structured) { Value = CreateIntListDataTable(intList) };
        }

        /// <summary>
        /// Duplicates are removed ignoring case by CreateStringListDataTable, and a null or empty
        /// sequence leaves Value null.
        /// </summary>
        public static SqlParameter CreateDataTableParam(string columnName, IEnumerable<string> stringList)
        {
            return new SqlParameter("@" + columnName, SqlDbType.Structured) { Value = CreateStringListDataTable(stringList) };
        }

        public static SqlParameter CreateDateTimeParam(string columnName, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.DateTime, 8, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            return param;
        }

        public static SqlParameter CreateDateTimeParam(string columnName, DateTime value, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.DateTime, 8, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            // SQL Server datetime stores time in steps of 1/300 second, so a .999 millisecond
            // value would round up to the next second. For example, 23:59:59.999 would become
            // midnight of the next day, while subtracting 3 ms gives .996, which is stored as
            // 23:59:59.997.
            param.Value = value.Millisecond == 999 ? value.AddMilliseconds(-3) : value; // to handle https://support.microsoft.com/en-us/kb/262121

            return param;
        }

        public static SqlParameter CreateNullableDateTimeParam(string columnName, DateTime? value, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.DateTime, 8, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            // Same .999 adjustment as in CreateDateTimeParam; a null value skips it and is sent as
            // DBNull.Value.
            if (!value.HasValue)
            {
                param.Value = DBNull.Value;
            }
            else
            {
                param.Value = value.Value.Millisecond == 999 ? value.Value.AddMilliseconds(-3) : value.Value; // to handle https://support.microsoft.com/en-us/kb/262121
            }

            return param;
        }

        /// <summary>
        /// Unlike the datetime creators, no millisecond adjustment is made, because datetime2
        /// stores fractions of a second down to 100 ns.
        /// </summary>
        public static SqlParameter CreateNullableDateTime2Param(string columnName, DateTime? value, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.DateTime2, 0, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            if (!value.HasValue)
            {
                param.Value = DBNull.Value;
            }
            else
            {
                param.Value = value.Value;
            }

            return param;
        }

        /// <summary>
        /// UniqueIdentifier with size 16, the byte width of a Guid.
        /// </summary>
        public static SqlParameter CreateGuidParam(string columnName, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.UniqueIdentifier, 16, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            return param;
        }

        public static SqlParameter CreateGuidParam(string columnName, Guid value, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.UniqueIdentifier, 16, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            param.Value = value;

            return param;
        }

        /// <summary>
        /// An empty Guid is treated like a missing one and sent as NULL, the same as a null
        /// argument.
        /// </summary>
        public static SqlParameter CreateNullableGuidParam(string columnName, Guid? value, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.UniqueIdentifier, 16, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            if (!value.HasValue || value.Value == Guid.Empty)
            {
                param.Value = DBNull.Value;
            }
            else
            {
                param.Value = value.Value;
            }

            return param;
        }

        public static SqlParameter CreateDecimalParam(string columnName, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.Decimal, 16, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            return param;
        }

        /// <summary>
        /// Precision and scale are left unset here, unlike the overload that takes totalDigits and
        /// digitsAfterDecimal.
        /// </summary>
        public static SqlParameter CreateDecimalParam(string columnName, double value, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.Decimal, 16, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            param.Value = value;

            return param;
        }

        /// <summary>
        /// Sets precision and scale of the declared type. For example, totalDigits 11 and
        /// digitsAfterDecimal 3 describe decimal(11,3), which holds values up to 99999999.999.
        /// </summary>
        public static SqlParameter CreateDecimalParam(string columnName, byte totalDigits, byte digitsAfterDecimal, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.Decimal, 16, columnName) { Precision = totalDigits, Scale = digitsAfterDecimal };
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            return param;
        }

        public static SqlParameter CreateIntParam(string columnName, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.Int, 4, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            return param;
        }

        public static SqlParameter CreateIntParam(string columnName, int value, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.Int, 4, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            param.Value = value;

            return param;
        }

        public static SqlParameter CreateIntParam(string columnName, int? value, bool isOutput = false)
        {
            return CreateNullableIntParam(columnName, value, isOutput);
        }

        /// <summary>
        /// A null SqlInt32 becomes a null int?, which CreateNullableIntParam sends as DBNull.Value;
        /// otherwise its Value is used.
        /// </summary>
        public static SqlParameter CreateIntParam(string columnName, SqlInt32 value, bool isOutput = false)
        {
            return CreateNullableIntParam(columnName, value.IsNull ? default(int?) : value.Value, isOutput);
        }

        public static SqlParameter CreateNullableIntParam(string columnName, int? value, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.Int, 4, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            if (!value.HasValue)
            {
                param.Value = DBNull.Value;
            }
            else
            {
                param.Value = value.Value;
            }

            return param;
        }

        /// <summary>
        /// Each tuple becomes one row of the table built by CreatePrimaryKeyDataTable; null or
        /// empty input leaves Value null.
        /// </summary>
        public static SqlParameter CreatePrimaryKeyDataTableParam(string columnName, IList<(int variableId, int variableTypeId, string variableValue)> primaryKeyData)
        {
            return new SqlParameter("@" + columnName, SqlDbType.Structured) { Value = CreatePrimaryKeyDataTable(primaryKeyData) };
        }

        public static SqlParameter CreateSmallIntParam(string columnName, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.SmallInt, 2, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            return param;
        }

        /// <summary>
        /// Always InputOutput, so the row version the procedure writes back can be read after
        /// execution, for instance with GetBinaryFromOutputParameter. A null Binary is sent as
        /// DBNull.Value, otherwise the array from ToArray is sent. No SourceColumn is set by this
        /// overload.
        /// </summary>
        public static SqlParameter CreateTimestampParam(string columnName, Binary rowVersion)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.Timestamp, 8);
            param.Direction = ParameterDirection.InputOutput;

            if (rowVersion == null)
            {
                param.Value = DBNull.Value;
            }
            else
            {
                param.Value = rowVersion.ToArray();
            }

            return param;
        }

        /// <summary>
        /// Same direction and size as the overload above, but with SourceColumn set and no value.
        /// </summary>
        public static SqlParameter CreateTimestampParam(string columnName)
        {
            return new SqlParameter("@" + columnName, SqlDbType.Timestamp, 8, columnName) { Direction = ParameterDirection.InputOutput };
        }

        public static SqlParameter CreateTinyIntParam(string columnName, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.TinyInt, 1, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            return param;
        }

        /// <summary>
        /// Sends a bool as tinyint 1 or 0; ReadTinyIntAsBool reads it back the same way.
        /// </summary>
        public static SqlParameter CreateTinyIntParam(string columnName, bool value, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.TinyInt, 1, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            param.Value = value ? (byte)1 : (byte)0;

            return param;
        }

        /// <summary>
        /// UniqueIdentifier with size 36 and no value, so a Value has to be assigned later or
        /// isOutput used.
        /// </summary>
        public static SqlParameter CreateUniqueIdentifierParam(string columnName, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.UniqueIdentifier, 36, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            return param;
        }

        public static SqlParameter CreateUniqueIdentifierParam(string columnName, SqlGuid value, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.UniqueIdentifier, 36, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            param.Value = value;
            return param;
        }

        /// <summary>
        /// Input-only, with size int.MaxValue and no value; Value is assigned later or bound
        /// through SourceColumn.
        /// </summary>
        public static SqlParameter CreateTextParam(string columnName)
        {
            return new SqlParameter("@" + columnName, SqlDbType.Text, int.MaxValue, columnName);
        }

        public static SqlParameter CreateImageParam(string columnName, int size, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.Image, size, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            return param;
        }

        public static SqlParameter CreateVarBinaryParam(string columnName, int size)
        {
            return new SqlParameter("@" + columnName, SqlDbType.VarBinary, size, columnName);
        }

        /// <summary>
        /// For string types Size counts characters, not bytes, and a longer input value is cut to
        /// Size when sent.
        /// </summary>
        public static SqlParameter CreateNVarcharParam(string columnName, int size, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.NVarChar, size, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            return param;
        }

        public static SqlParameter CreateVarcharParam(string columnName, int size, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.VarChar, size, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            return param;
        }

        /// <summary>
        /// Names the parameter independently of the column and sets SourceVersion to Original. When
        /// a DataRow is bound through SourceColumn, the value from before the row was edited is
        /// used instead of the current one.
        /// </summary>
        public static SqlParameter CreateVarcharOriginalParam(string columnName, string parameterName, int size)
        {
            return new SqlParameter("@" + parameterName, SqlDbType.VarChar, size, columnName) { SourceVersion = DataRowVersion.Original };
        }

        public static SqlParameter CreateVarcharParam(string columnName, int size, string value, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.VarChar, size, columnName);
            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            if (value == null)
            {
                param.Value = DBNull.Value;
            }
            else
            {
                param.Value = value;
            }

            return param;
        }

        public static SqlParameter CreateVarCharMaxParam(string columnName, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.VarChar, int.MaxValue, columnName);
            param.SourceColumn = columnName;

            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            return param;
        }

        public static SqlParameter CreateVarcharMaxOriginalParam(string columnName, string parameterName)
        {
            return new SqlParameter("@" + parameterName, SqlDbType.VarChar, int.MaxValue, columnName) { SourceVersion = DataRowVersion.Original };
        }

        /// <summary>
        /// A null string becomes DBNull.Value; SourceColumn is set after construction because this
        /// constructor call has no source-column argument.
        /// </summary>
        public static SqlParameter CreateVarCharMaxParam(string columnName, string value, bool isOutput = false)
        {
            var param = new SqlParameter("@" + columnName, SqlDbType.VarChar, int.MaxValue);
            param.SourceColumn = columnName;

            if (isOutput)
            {
                param.Direction = ParameterDirection.InputOutput;
            }

            if (value == null)
            {
                param.Value = DBNull.Value;
            }
            else
            {
                param.Value = value;
            }

            return param;
        }

        /// <summary>
        /// Maps a SQL Server type name, compared exactly and case-sensitively, to a creator that
        /// builds a valueless parameter. For bit and tinyint an overload taking a bool value also
        /// exists, but C# prefers the overload that needs no default argument, so the isOutput form
        /// is chosen and no value is set. decimal is fixed to (11, 3), char is sent as varchar of
        /// the given size, and any other name throws.
        /// </summary>
        public static SqlParameter CreateParameterBasedOnDatabaseType(string dataTypeName, string columnName, int size)
        {
            switch (dataTypeName)
            {
                case "bit":
                    return CreateBitParam(columnName, false);

                case "bigint":
                    return CreateBigIntParam(columnName, false);

                case "char":
                    return CreateVarcharParam(columnName, size, false);

                case "int":
                    return CreateIntParam(columnName, false);

                case "decimal":
                    return CreateDecimalParam(columnName, 11, 3, false);

                case "datetime":
                    return CreateDateTimeParam(columnName, false);

                case "nvarchar":
                    return CreateNVarcharParam(columnName, size, false);

                case "smallint":
                    return CreateSmallIntParam(columnName, false);

                case "tinyint":
                    return CreateTinyIntParam(columnName, false);

                case "uniqueidentifier":
                    return CreateGuidParam(columnName, false);

                case "varbinary":
                    return CreateVarBinaryParam(columnName, size);

                case "varchar":
                    return CreateVarcharParam(columnName, size, false);

                default:
                    throw new Exception($"Unsupported data type: {dataTypeName}");
            }
        }

        #endregion

        #region READ RESULT HELPER METHODS

        /// <summary>
        /// Looks the column up by name on each call, so the reader must be on a row. A NULL value
        /// makes GetBoolean throw, which ReadNullableBit avoids by checking IsDBNull first.
        /// </summary>
        public static bool ReadBit(SqlDataReader reader, string parameterName)
        {
            return reader.GetBoolean(reader.GetOrdinal(parameterName));
        }

        public static bool? ReadNullableBit(SqlDataReader reader, string parameterName)
        {
            var ordinal = reader.GetOrdinal(parameterName);
            return reader.IsDBNull(ordinal) ? default(bool?) : reader.GetBoolean(ordinal);
        }

        /// <summary>
        /// Only 1 counts as true: 0, 2 or any other byte gives false, and a NULL makes GetByte
        /// throw.
        /// </summary>
        public static bool ReadTinyIntAsBool(SqlDataReader reader, string parameterName)
        {
            return reader.GetByte(reader.GetOrdinal(parameterName)) == 1;
        }

        public static DateTime ReadDateTimeValue(SqlDataReader reader, string parameterName)
        {
            return reader.GetDateTime(reader.GetOrdinal(parameterName));
        }

        /// <summary>
        /// GetSqlBinary(...).Value gives the bytes, and a NULL column returns null instead of
        /// throwing.
        /// </summary>
        public static byte[] ReadNullableByteArray(SqlDataReader reader, string parameterName)
        {
            var ordinal = reader.GetOrdinal(parameterName);
            return reader.IsDBNull(ordinal) ? null : reader.GetSqlBinary(ordinal).Value;
        }

        public static DateTime? ReadNullableDateTimeValue(SqlDataReader reader, string parameterName)
        {
            var ordinal = reader.GetOrdinal(parameterName);
            return reader.IsDBNull(ordinal) ? default(DateTime?) : reader.GetDateTime(ordinal);
        }

        /// <summary>
        /// The column must be decimal. The value is converted to double, so digits beyond double
        /// precision can be lost, for example 0.1 becomes the nearest double.
        /// </summary>
        public static double ReadDoubleValue(SqlDataReader reader, string parameterName)
        {
            return (double)reader.GetDecimal(reader.GetOrdinal(parameterName));
        }

        public static Guid ReadGuidValue(SqlDataReader reader, string parameterName)
        {
            return reader.GetGuid(reader.GetOrdinal(parameterName));
        }

        public static Guid? ReadNullableGuidValue(SqlDataReader reader, string parameterName)
        {
            var ordinal = reader.GetOrdinal(parameterName);
            return reader.IsDBNull(ordinal) ? default(Guid?) : reader.GetGuid(ordinal);
        }

        public static int ReadIntValue(SqlDataReader reader, string parameterName)
        {
            return reader.GetInt32(reader.GetOrdinal(parameterName));
        }

        public static int? ReadNullableIntValue(SqlDataReader reader, string parameterName)
        {
            var ordinal = reader.GetOrdinal(parameterName);
            return reader.IsDBNull(ordinal) ? default(int?) : reader.GetInt32(ordinal);
        }

        public static long ReadLongValue(SqlDataReader reader, string parameterName)
        {
            return reader.GetInt64(reader.GetOrdinal(parameterName));
        }

        public static long? ReadNullableLongValue(SqlDataReader reader, string parameterName)
        {
            var ordinal = reader.GetOrdinal(parameterName);
            return reader.IsDBNull(ordinal) ? default(long?) : reader.GetInt64(ordinal);
        }

        /// <summary>
        /// NULL gives null when returnNull is true and an empty string otherwise. shouldTrim strips
        /// leading and trailing whitespace from non-null values only, so "ab  " becomes "ab".
        /// </summary>
        public static string ReadStringValue(SqlDataReader reader, string parameterName, bool returnNull = false, bool shouldTrim = false)
        {
            var ordinal = reader.GetOrdinal(parameterName);
            if (reader.IsDBNull(ordinal))
            {
                if (returnNull)
                {
                    return null;
                }

                return string.Empty;
            }
            return shouldTrim ? reader.GetString(ordinal).Trim() : reader.GetString(ordinal);
        }

        /// <summary>
        /// Returns the SqlTypes value, which can represent NULL without throwing, unlike
        /// ReadDateTimeValue.
        /// </summary>
        public static SqlDateTime ReadSqlDateTimeValue(SqlDataReader reader, string parameterName)
        {
            return reader.GetSqlDateTime(reader.GetOrdinal(parameterName));
        }

        public static SqlInt32 ReadSqlInt32Value(SqlDataReader reader, string parameterName)
        {
            return reader.GetSqlInt32(reader.GetOrdinal(parameterName));
        }

        public static SqlInt64 ReadSqlInt64Value(SqlDataReader reader, string parameterName)
        {
            return reader.GetSqlInt64(reader.GetOrdinal(parameterName));
        }

        /// <summary>
        /// Reads six named columns from the current row. The two names use ReadStringValue with
        /// returnNull false, so a NULL name becomes an empty string. The type ids are cast to
        /// EntityType without checking that they are defined members, and a NULL id makes GetInt32
        /// throw.
        /// </summary>
        public static UsingEntityWithParent ReadUsingEntity(SqlDataReader reader)
        {
            var parentId = ReadIntValue(reader, "ParentId");
            var parentName = ReadStringValue(reader, "ParentName", false);
            var parentType = (EntityType)ReadIntValue(reader, "ParentTypeId");

            var entityId = ReadIntValue(reader, "EntityId");
            var entityName = ReadStringValue(reader, "EntityName", false);
            var entityType = (EntityType)ReadIntValue(reader, "EntityTypeId");

            return new UsingEntityWithParent(parentId, parentName, parentType, entityId, entityName, entityType);
        }

        #endregion

        #region SET PARAMETERS VALUE HELPER METHODS

        /// <summary>
        /// Copies one column of a DataRow into an existing parameter found by name in the
        /// collection, and a NULL cell becomes DBNull.Value. With useOriginalValue the original row
        /// version is read, and a row without one, such as a newly added row, makes DataRow throw
        /// VersionNotFoundException.
        /// </summary>
        public static void SetNullableStringParameterValue(SqlParameterCollection parameters, string parameterName, DataRow dataRow, string valueRowColumnName, bool useOriginalValue = false)
        {
            var column = dataRow.Table.Columns[valueRowColumnName];
            if (useOriginalValue)
            {
                parameters[parameterName].Value = dataRow.IsNull(column, DataRowVersion.Original) ? DBNull.Value : dataRow[column, DataRowVersion.Original];
            }
            else
            {
                parameters[parameterName].Value = dataRow.IsNull(column) ? DBNull.Value : dataRow[column];
            }
        }

        #endregion

        #region GET OUTPUT PARAMTERS VALUE HELPER METHODS

        /// <summary>
        /// The value is cast to byte[], so a DBNull output fails the cast with
        /// InvalidCastException; the procedure has to set it.
        /// </summary>
        public static Binary GetBinaryFromOutputParameter(SqlCommand command, string parameterName)
        {
            return new Binary((byte[])command.Parameters["@" + parameterName].Value);
        }

        /// <summary>
        /// DBNull gives false rather than throwing; any other value must be a bool.
        /// </summary>
        public static bool GetBoolFromOutputParameter(SqlCommand command, string parameterName)
        {
            var param = command.Parameters["@" + parameterName];
            return param.Value != DBNull.Value && (bool)param.Value;
        }

        /// <summary>
        /// The non-nullable getters (DateTime, Guid, int, long) cast Value directly, so a DBNull
        /// output throws InvalidCastException; the Nullable variants return null for DBNull
        /// instead.
        /// </summary>
        public static DateTime GetDateTimeFromOutputParameter(SqlCommand command, string parameterName)
        {
            return (DateTime)command.Parameters["@" + parameterName].Value;
        }

        public static Guid GetGuidFromOutputParameter(SqlCommand command, string parameterName)
        {
            return (Guid)command.Parameters["@" + parameterName].Value;
        }

        public static DateTime? GetNullableDateTimeFromOutputParameter(SqlCommand command, string parameterName)
        {
            var param = command.Parameters["@" + parameterName];
            return param.Value == DBNull.Value ? default(DateTime?) : (DateTime)param.Value;
        }

        public static int GetIntFromOutputParameter(SqlCommand command, string parameterName)
        {
            return (int)command.Parameters["@" + parameterName].Value;
        }

        public static int? GetNullableIntFromOutputParameter(SqlCommand command, string parameterName)
        {
            var param = command.Parameters["@" + parameterName];
            return param.Value == DBNull.Value ? default(int?) : (int)param.Value;
        }

        public static long? GetNullableLongFromOutputParameter(SqlCommand command, string parameterName)
        {
            var param = command.Parameters["@" + parameterName];
            return param.Value == DBNull.Value ? default(long?) : (long)param.Value;
        }

        public static long GetLongFromOutputParameter(SqlCommand command, string parameterName)
        {
            return (long)command.Parameters["@" + parameterName].Value;
        }

        /// <summary>
        /// Same null rules as ReadStringValue: DBNull gives null when returnNull is true, otherwise
        /// an empty string.
        /// </summary>
        public static string GetStringFromOutputParameter(SqlCommand command, string parameterName, bool returnNull = false)
        {
            var param = command.Parameters["@" + parameterName];
            if (param.Value == DBNull.Value)
            {
                if (returnNull)
                {
                    return null;
                }

                return string.Empty;
            }

            return (string)param.Value;
        }

        #endregion

        #region EXCEPTION HANDLING

        /// <summary>
        /// One NLog logger, named after this class by GetCurrentClassLogger, shared by all the
        /// transaction and exception helpers.
        /// </summary>
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A null transaction is skipped. Any exception from Rollback is logged as Fatal and
        /// swallowed, so this can run inside a catch block without replacing the exception already
        /// being handled.
        /// </summary>
        public static void RollbackTransaction(SqlTransaction transaction)
        {
            try
            {
                if (transaction != null)
                {
                    transaction.Rollback();
                }
            }
            catch (Exception exception)
            {
                Logger.Fatal(exception, "Error during transaction rollback");
            }
        }

        /// <summary>
        /// A failed commit is logged as Fatal and rethrown, so the caller does not carry on as if
        /// the commit had run.
        /// </summary>
        public static void CommitTransaction(SqlTransaction transaction)
        {
            try
            {
                // A null transaction is a no-op, so callers without a transaction can call this
                // unconditionally.
                if (transaction != null)
                {
                    transaction.Commit();
                }
            }
            catch (Exception exception)
            {
                Logger.Fatal(exception, "Error during transaction commit");
                throw;
            }
        }

        /// <summary>
        /// Always throws. A LINQ to SQL change conflict is reported as the legacy concurrency error
        /// with the "Concurrency.Generic" validation key, and the conflict exception is kept as the
        /// inner exception.
        /// </summary>
        public static void HandleSqlException(ChangeConflictException exception)
        {
            var error = ErrorDefinition.Legacy.ConcurrencyError.ToError(exception);
            var validationMessage = new ValidationMessage("Concurrency.Generic");
            throw new CymeVikException(exception.Message, error, validationMessage, exception);
        }

        /// <summary>
        /// This method always throws. The exception is converted into a CymeVikException that
        /// carries the mapped error and validation message, and the original exception is kept as
        /// the inner exception. Errors raised with state 100 are also logged as Fatal before the
        /// conversion.
        /// </summary>
        public static void HandleSqlException(SqlException exception)
        {
            if (exception.State == 100)
            {
                Logger.Fatal(exception, exception.Message);
            }

            var databaseError = ExceptionUtils.GetDatabaseError(exception);
            throw new CymeVikException(exception.Message, databaseError.CymeVikError, databaseError.ValidationMessage, exception);
        }

        /// <summary>
        /// If the error number equals exceptionNumberToIgnore, the exception is only logged as
        /// Fatal and the method returns normally. Any other number goes to HandleSqlException and
        /// is thrown as CymeVikException.
        /// </summary>
        public static void HandleOrIgnoreSqlException(SqlException exception, SqlErrorNumber exceptionNumberToIgnore)
        {
            if (exception.Number == (int)exceptionNumberToIgnore)
            {
                Logger.Fatal(exception, exception.Message);
            }
            else
            {
                HandleSqlException(exception);
            }
        }

        #endregion

        #region PRIVATE HELPER METHODS

        /// <summary>
        /// Returns null for null or empty input. Duplicates are removed before rows are added, so
        /// [3, 5, 3] gives two rows, 3 and 5, in a single int "Id" column.
        /// </summary>
        private static DataTable CreateIntListDataTable(IList<int> intList)
        {
            if (intList == null || !intList.Any())
            {
                return null;
            }

            var distinctList = intList.Distinct();

            var dataTable = new DataTable();
            dataTable.Columns.Add("Id", typeof(int));

            foreach (var item in distinctList)
            {
                dataTable.Rows.Add(item);
            }

            return dataTable;
        }

        /// <summary>
        /// Rows.Add fills columns by position from each tuple, so the tuple order has to match the
        /// column order added here. VariableValue has MaxLength 265, and a longer string makes
        /// Rows.Add throw. Duplicates are kept, unlike in the list tables.
        /// </summary>
        private static DataTable CreatePrimaryKeyDataTable(IList<(int variableId, int variableTypeId, string variableValue)> primaryKeyData)
        {
            if (primaryKeyData == null || !primaryKeyData.Any())
            {
                return null;
            }

            var dataTable = new DataTable();
            dataTable.Columns.Add(new DataColumn("VariableId", typeof(int)));
            dataTable.Columns.Add(new DataColumn("VariableTypeId", typeof(int)));
            dataTable.Columns.Add(new DataColumn("VariableValue", typeof(string)) { MaxLength = 265 });

            foreach (var item in primaryKeyData)
            {
                dataTable.Rows.Add(item.variableId, item.variableTypeId, item.variableValue);
            }

            return dataTable;
        }

        /// <summary>
        /// Duplicates are dropped with an ordinal, case-insensitive comparison that keeps the first
        /// spelling, so ["ab", "AB", "c"] gives rows "ab" and "c". The "Id" column has MaxLength
        /// 80, and a longer string makes Rows.Add throw.
        /// </summary>
        private static DataTable CreateStringListDataTable(IEnumerable<string> stringList)
        {
            if (stringList == null || !stringList.Any())
            {
                return null;
            }

            stringList = stringList.Distinct(StringComparer.OrdinalIgnoreCase);

            var dataTable = new DataTable();
            dataTable.Columns.Add(new DataColumn("Id", typeof(string)) { MaxLength = 80 });

            foreach (var item in stringList)
            {
                dataTable.Rows.Add(item);
            }

            return dataTable;
        }
        #endregion
    }
}
