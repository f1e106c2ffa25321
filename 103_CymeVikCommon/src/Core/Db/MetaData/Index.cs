/*
 * Holds an index's table name, index name, five flags and three column names, all as strings
 * supplied by the caller, and reports how two indexes differ. GetDifference checks the fields in a
 * fixed order: table, name, the five flags, then columns one to three. It returns a message for
 * the first field that differs, or null if none do. Equality and hashing use only the table and
 * index name, so indexes that differ in flags or columns are still equal and can be paired for the
 * detailed comparison.
 */
using System;

namespace CymeVik.Common.Core.Db.MetaData
{
    public class Index
    {
        private readonly string _tableName;
        private readonly string _indexName;
        /// <summary>
        /// The flags are kept as text and compared by exact string equality, so values such as "1"
        /// and "True" would not match.
        /// </summary>
        private readonly string _isClustered;
        private readonly string _isIgnoreDups;
        private readonly string _isUnique;
        private readonly string _isPrimaryKey;
        private readonly string _isUniqueKey;
        /// <summary>
        /// These three slots are the only columns the class stores and compares.
        /// </summary>
        private readonly string _column1;
        private readonly string _column2;
        private readonly string _column3;

        public Index(string tableName, string indexName, string isClustered, string isIgnoreDups,
                     string isUnique, string isPrimaryKey, string isUniqueKey, string column1, string column2,
                     string column3)
        {
            _tableName = tableName;
            _indexName = indexName;
            _isClustered = isClustered;
            _isIgnoreDups = isIgnoreDups;
            _isUnique = isUnique;
            _isPrimaryKey = isPrimaryKey;
            _isUniqueKey = isUniqueKey;
            _column1 = column1;
            _column2 = column2;
            _column3 = column3;
        }

        public string Name
        {
            get { return _indexName; }
        }

        /// <summary>
        /// Each check returns at once, so a pair that differs in both name and IsUnique reports
        /// only the name.
        /// </summary>
        public string GetDifference(Index otherIndex)
        {
            if (_tableName != otherIndex._tableName)
            {
                return string.Format("\n\t- Index table names do not match: {0} and {1}",
                         _tableName, otherIndex._tableName);
            }

            if (_indexName != otherIndex._indexName)
            {
                return string.Format("\n\t- Index names do not match: {0} and {1}",
                        _indexName, otherIndex._indexName);
            }

            if (_isClustered != otherIndex._isClustered)
            {
                return string.Format("\n\t- Index IsClustered attributes do not match: {0} and {1}",
                                     _isClustered, otherIndex._isClustered);
            }

            if (_isIgnoreDups != otherIndex._isIgnoreDups)
            {
                return string.Format("\n\t- Index IgnoreDups attributes do not match: {0} and {1}",
                                     _isIgnoreDups, otherIndex._isIgnoreDups);
            }

            if (_isUnique != otherIndex._isUnique)
            {
                return string.Format("\n\t- Index IsUnique attributes do not match: {0} and {1}",
                                     _isUnique, otherIndex._isUnique);
            }

            if (_isPrimaryKey != otherIndex._isPrimaryKey)
            {
                return string.Format("\n\t- Index IsPrimaryKey attributes do not match: {0} and {1}",
                                     _isPrimaryKey, otherIndex._isPrimaryKey);
            }

            if (_isUniqueKey != otherIndex._isUniqueKey)
            {
                return string.Format("\n\t- Index IsUniqueKey attributes not match: {0} and {1}",
                                     _isUniqueKey, otherIndex._isUniqueKey);
            }

            // Columns are compared slot by slot, so (A,B) compared with (B,A) reports Column1.
            if (_column1 != otherIndex._column1)
            {
                return string.Format("\n\t- Index Column1 values do not match: {0} and {1}",
                                     _column1, otherIndex._column1);
            }

            if (_column2 != otherIndex._column2)
            {
                return string.Format("\n\t- Index Column 2 values do not match: {0} and {1}",
                                     _column2, otherIndex._column2);
            }

            if (_column3 != otherIndex._column3)
            {
                return string.Format("\n\t- Index Column 3 do not match: {0} and {1}",
                                     _column3, otherIndex._column3);
            }

            return null;
        }

        public override bool Equals(object otherObject)
        {
            // Both the table name and the index name must match; flags and columns play no part.
            // GetHashCode combines the same two fields.
            Index other = (Index) otherObject;

            if (_tableName == other._tableName && _indexName == other._indexName)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // A sum does not depend on order, so table X with index Y hashes the same as table Y
            // with index X. Equals still tells them apart.
            return _tableName.GetHashCode() + _indexName.GetHashCode();
        }
    }
}
