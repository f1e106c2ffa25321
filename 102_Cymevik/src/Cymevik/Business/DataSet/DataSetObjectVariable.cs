/*
 * Abstract base for variables in a data set. It holds an identity made of entity id, entity type
 * and category, together with the output row that stores the variable. Subclasses define how
 * intervals are added, removed, checked and counted. Equality and hashing use only the identity
 * triple, so a light key object built by CreateKey compares equal to a full variable with the same
 * triple, for example in hashed collections.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;
using DataRowState = System.Data.DataRowState;
using CymeVik.Business.DataSets;

namespace CymeVik.Business.DataSet
{
    public abstract class DataSetObjectVariable
    {
        private readonly int _userId;
        private readonly DataSetDataSet _dataSet;
        private readonly DataSetDataSet.DataSetOutputVariableRow _thisRow;
        private readonly int _entityId;
        private readonly EntityType _entityType;
        private readonly VariableType _variableType;
        private readonly VariableGroupCategory _category;
        private readonly bool _isForDataEntryIntervals;
        private string _displayName;
        private string _dataExportName;

        #region declarations

        public abstract void AddInterval(int intervalId, string intervalName);
        public abstract void RemoveInterval(System.Data.SqlTypes.SqlInt32 intervalId);
        public abstract bool DoesIntervalExist(int intervalId);
        public abstract int IntervalCount();

        #endregion

        protected DataSetObjectVariable(int userId, DataSetDataSet dataSet, DataSetDataSet.DataSetOutputVariableRow outputVariableRow,
                                        int entityId, EntityType entityType, VariableType variableType,
                                        VariableGroupCategory category, string displayName, string dataExportName,
                                        bool isForDataEntryIntervals)
        {
            _userId = userId;
            _dataSet = dataSet;
            _thisRow = outputVariableRow;
            _entityId = entityId;
            _entityType = entityType;
            _variableType = variableType;
            _category = category;
            _displayName = displayName;
            _dataExportName = dataExportName;
            _isForDataEntryIntervals = isForDataEntryIntervals;
        }

        /// <summary>
        /// Builds a key that carries only entity id, type and category, for lookups that compare
        /// through Equals and GetHashCode.
        /// </summary>
        public static DataSetObjectVariable CreateKey(int entityId, EntityType entityType, VariableGroupCategory category)
        {
            return new DataSetObjectVariableKey(entityId, entityType, category);
        }

        #region properties

        protected int UserId
        {
            get { return _userId; }
        }

        protected DataSetDataSet DataSet
        {
            get { return _dataSet; }
        }

        public int EntityId
        {
            get { return _entityId; }
        }

        public EntityType EntityType
        {
            get { return _entityType; }
        }

        public string DisplayName
        {
            get { return _displayName; }
        }

        /// <summary>
        /// Loaded lazily from ExportEntityManager on the first read while the stored name is null,
        /// and then cached. A name supplied to the constructor means no lookup happens.
        /// </summary>
        public string DataExportName
        {
            get
            {
                if (_dataExportName == null)
                {
                    _dataExportName = Business.ExportEntity.ExportEntityManager.GetDataExportName(_entityId, _entityType);
                }
                return _dataExportName;
            }
        }

        /// <summary>
        /// These properties read the output row directly, so they always show the row's current
        /// values instead of a copy.
        /// </summary>
        public bool IncludeMissingValues
        {
            get { return _thisRow.IncludeMissingValues; }
        }

        public int DataSetOutputVariableId
        {
            get { return _thisRow.DataSetOutputVariableId; }
        }

        public int OutputVariableTypeId
        {
            get { return _thisRow.OutputVariableTypeId; }
        }

        public int DataSetId
        {
            get { return _thisRow.DataSetId; }
        }

        protected VariableGroupCategory Category
        {
            get { return _category; }
        }

        protected VariableType VariableType
        {
            get { return _variableType; }
        }

        protected bool IsForDataEntryIntervals
        {
            get { return _isForDataEntryIntervals; }
        }
        #endregion


        /// <summary>
        /// Key-only constructor. The data set, user and output row stay unset, so only EntityId,
        /// EntityType, the category and equality can be used on such an object, and row-backed
        /// properties cannot be read.
        /// </summary>
        protected DataSetObjectVariable(int entityId, EntityType entityType, VariableGroupCategory category)
        {
            _entityId = entityId;
            _entityType = entityType;
            _category = category;
        }

        public override bool Equals(object compareObject)
        {
            // compareObject must be a DataSetObjectVariable, because the direct cast does not
            // accept other types.
            DataSetObjectVariable dso = (DataSetObjectVariable)compareObject;
            return _entityId == dso._entityId && _entityType == dso._entityType && _category == dso._category;
        }

        public override int GetHashCode()
        {
            // XOR of the identity triple. For example, entity 5, type 2 and category 1 give 5^2^1
            // = 6, so equal triples always hash the same.
            return _entityId ^ (int)_entityType ^ (int)_category;
        }
    }
}
