/*
 * Holds one database column's metadata in fields that only the constructor sets. GetDifference
 * compares two columns field by field and reports only the first mismatch it finds, or null when
 * none is found. GetSqlDbType turns a lower-case type name string into a SqlDbType. Equals and
 * GetHashCode look only at the name, so a hash set or dictionary treats two same-named columns as
 * one even when GetDifference would report a type or size mismatch between them.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Db.MetaData
{
    /// <summary>
    /// Represents a database column and all its properties for the main table in the database.  This
    /// is similar to but not the same as DataColumn.
    /// </summary>
    public sealed class Column
    {
        #region Fields
        private string _name;
        private int _ordinalPosition;
        private SqlDbType _sqlDataType;
        private string _columnDefault;
        /// <summary>
        /// Kept as the raw text given to the constructor, not as a bool. IsNullable reads it, so it
        /// must be non-null by then, or ToUpper throws NullReferenceException.
        /// </summary>
        private string _isNullable;
        private string _domainName;
        /// <summary>
        /// SqlInt32 lets these four sizes hold SqlInt32.Null. With == a SqlInt32 comparison yields
        /// a SqlBoolean, which is Null when either side is Null. GetDifference therefore compares
        /// them through CompareUtils.IsEqual instead.
        /// </summary>
        private SqlInt32 _maxLength;
        private SqlInt32 _precision;
        private SqlInt32 _scale;
        private SqlInt32 _dateTimePrecision;
        #endregion

        #region Properties
        /// <summary>
        /// The column name.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// The ordinal position of the column.
        /// </summary>
        public int OrdinalPosition
        {
            get { return _ordinalPosition; }
        }

        /// <summary>
        /// The column's datat type.
        /// </summary>
        public SqlDbType SqlDataType
        {
            get { return _sqlDataType; }
        }

        /// <summary>
        /// Is true when the column can take a null value.
        /// </summary>
        public bool IsNullable
        {
            // The comparison ignores case, so "YES", "Yes" and "yes" all give true. "NO", an empty
            // string or any other text gives false.
            get { return (_isNullable.ToUpper() == "YES") ? true : false; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="ordinalPosition"></param>
        /// <param name="sqlDataType"></param>
        /// <param name="columnDefault"></param>
        /// <param name="isNullable"></param>
        /// <param name="domainName"></param>
        /// <param name="maxLength"></param>
        /// <param name="precision"></param>
        /// <param name="scale"></param>
        /// <param name="dateTimePrecision"></param>
        public Column(string name, int ordinalPosition, SqlDbType sqlDataType, string columnDefault, string isNullable, string domainName, SqlInt32 maxLength, SqlInt32 precision, SqlInt32 scale, SqlInt32 dateTimePrecision)
        {
            // Values are stored exactly as passed, with no checks. A bad type or a null
            // nullability string only shows up later, when a member reads it.
            _name = name;
            _ordinalPosition = ordinalPosition;
            _sqlDataType = sqlDataType;
            _columnDefault = columnDefault;
            _isNullable = isNullable;
            _domainName = domainName;

            _maxLength = maxLength;
            _precision = precision;
            _scale = scale;
            _dateTimePrecision = dateTimePrecision;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Formatting a Column, for example with string.Format, shows just its name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Gets the difference between the two columns.
        /// </summary>
        /// <param name="otherColumn"></param>
        public string GetDifference(Column otherColumn)
        {
            // The checks run in a fixed order and the method returns on the first hit. For
            // example, two columns both named "Age", one int and one bigint, return only the type
            // message, and the default and size checks never run. Each message starts with a
            // newline and a tab, so a caller can join several results into an indented list. The
            // string comparisons are ordinal and case-sensitive, so "YES" against "yes" is
            // reported as a nullability mismatch even though IsNullable gives true for both.
            // otherColumn must be non-null.
            if (_name != otherColumn._name)
            {
                return string.Format("\n\t- Column names do not match: {0} vs. {1}", _name, otherColumn._name);
            }
            if (_sqlDataType != otherColumn._sqlDataType)
            {
                return string.Format("\n\t- Column type mismatch ({0} vs. {1}) for column {2}.", _sqlDataType, otherColumn._sqlDataType, _name);
            }
            if (_columnDefault != otherColumn._columnDefault)
            {
                return string.Format("\n\t- Column default mismatch ({0} vs. {1}) for columns {2}.", _columnDefault, otherColumn._columnDefault, _name);
            }
            if (_isNullable != otherColumn._isNullable)
            {
                return string.Format("\n\t- Column IsNullable mismatch ({0} vs. {1}) for column {2}.", _isNullable, otherColumn._isNullable, _name);
            }
            if (_domainName != otherColumn._domainName)
            {
                return string.Format("\n\t- Column domain name mismatch ({0} vs. {1}) for column {2}.", _domainName, otherColumn._domainName, _name);
            }
            // Goes through the helper rather than != because of the SqlInt32 Null rule noted on
            // the fields.
            if (!CompareUtils.IsEqual(_maxLength, otherColumn._maxLength))
            {
                return string.Format("\n\t- Column max char length mismatch ({0} vs. {1}) for columns {2}.", _maxLength, otherColumn._maxLength, _name);
            }
            if (!CompareUtils.IsEqual(_precision, otherColumn._precision))
            {
                return string.Format("\n\t- Column numeric precision mismatch ({0} vs. {1}) for columns {2}.", _precision, otherColumn._precision, _name);
            }
            if (!CompareUtils.IsEqual(_scale, otherColumn._scale))
            {
                return string.Format("\n\t- Column numeric scale mismatch ({0} vs. {1}) for columns {2}.", _scale, otherColumn._scale, _name);
            }
            if (!CompareUtils.IsEqual(_dateTimePrecision, otherColumn._dateTimePrecision))
            {
                return string.Format("\n\t- Column DateTime precision mismatch ({0} vs. {1}) for column {2}.", _dateTimePrecision, otherColumn._dateTimePrecision, _name);
            }
            
            return null;
        }

        /// <summary>
        /// Gets the type from the text string returned from the database.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static SqlDbType GetSqlDbType(string type)
        {
            // The match is exact and case-sensitive. "int" maps to SqlDbType.Int, but "INT",
            // "nvarchar" or any unlisted name falls to the default branch.
            switch (type)
            {
                case "bigint":
                    return SqlDbType.BigInt;
                case "char":
                    return SqlDbType.Char;
                case "datetime":
                    return SqlDbType.DateTime;
                case "decimal":
                    return SqlDbType.Decimal;
                case "image":
                    return SqlDbType.Image;
                case "int":
                    return SqlDbType.Int;
                case "smallint":
                    return SqlDbType.SmallInt;
                case "text":
                    return SqlDbType.Text;
                case "tinyint":
                    return SqlDbType.TinyInt;
                case "uniqueidentifier":
                    return SqlDbType.UniqueIdentifier;
                case "varchar":
                    return SqlDbType.VarChar;
                default:
                    // An unknown type name ends in an exception rather than a fallback type, so
                    // the caller must handle CodeException.
                    throw new CodeException("Data type not supported: " + type);
            }
        }

        /// <summary>
        /// Determines equals based only on name.
        /// </summary>
        /// <param name="otherObject"></param>
        /// <returns></returns>
        public override bool Equals(object otherObject)
        {
            // A null argument casts to null, and the next line's field access then throws
            // NullReferenceException. Any non-Column argument throws InvalidCastException on this
            // cast.
            Column otherColumn = (Column)otherObject;
            if (this._name == otherColumn._name)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Determines hash code based only on name.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Hashing the name alone keeps this consistent with Equals, so equal columns always
            // share a hash. A column built with a null name throws here.
            return _name.GetHashCode();
        }
        #endregion
    }
}
