/*
 * Maps one row of dbo.DataSetOutputVariable for LINQ to SQL and holds two child sets: its input
 * variables and its recoded values. Each column setter raises change events only when the value
 * actually differs, and the string setters normalize the value before comparing. The child sets
 * are wired to add and remove callbacks. Adding a child stamps the parent's key on it, and for
 * input variables also the DataSetId; removing a child that already exists in the database queues
 * it in a deleted list. MarkAsNew, Reset and Clone walk both sets so the parent and its children
 * stay in step. Most derived properties branch on the output variable type, deferring to the first
 * input variable for the Normal and NumericCalculationBased types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.DataSets
{
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "dbo.DataSetOutputVariable")]
    public class DataSetOutputVariable : PersistenceBase, IReferenceableEntity, ICodedEntity, IDescriptiveEntity, IEntity, IOrderedEntity, IComparable<DataSetOutputVariable>
    {
        #region Fields

        /// <summary>
        /// Created once per class and handed back by GetEntityType.
        /// </summary>
        private static readonly Type _type = typeof(DataSetOutputVariable);

        private int _dataSetOutputVariableId;
        private int _dataSetId;
        private int _outputVariableTypeId;
        private bool _includeMissingValues;
        private int _applyIntervalsMethodId;
        private int _displayOrder;
        private string _displayName;
        private string _dataExportName;
        private string _description;
        private int? _scriptLanguageId;
        private string _expression;
        private string _userDefinedFunctions;
        /// <summary>
        /// Each new instance gets its own GlobalId at construction; Clone copies it unchanged.
        /// </summary>
        private Guid _globalId = Guid.NewGuid();
        private EntitySet<DataSetInputVariable> _dataSetInputVariableList;
        private EntitySet<RecodedVariableValue> _recodedVariableValueList;
        /// <summary>
        /// Starts at DefaultRowVersion, which IsInsert reads as not yet saved; any other non-null
        /// value marks the row as already in the database.
        /// </summary>
        private Binary _rowVersion = DefaultRowVersion;
        /// <summary>
        /// Children removed from the sets while already persisted wait here until Reset clears
        /// them.
        /// </summary>
        private List<DataSetInputVariable> _deletedDataSetInputVariableList = new List<DataSetInputVariable>();
        private List<RecodedVariableValue> _deletedRecodedVariableValueList = new List<RecodedVariableValue>();
        /// <summary>
        /// Snapshot taken in OnLoaded; the DataExportName setter never touches it, so
        /// DataExportNameOriginal keeps the earlier value.
        /// </summary>
        private string _dataExportNameOriginal;

        #endregion Fields

        #region Constructors

        [System.Diagnostics.DebuggerStepThrough]
        public DataSetOutputVariable()
        {
            // The sets are built with callbacks, so every child added to or removed from them
            // passes through the OnAdd and OnRemove handlers below.
            _dataSetInputVariableList = new EntitySet<DataSetInputVariable>(DataSetInputVariableList_OnAdd, DataSetInputVariableList_OnRemove);
            _recodedVariableValueList = new EntitySet<RecodedVariableValue>(RecodedVariableValueList_OnAdd, RecodedVariableValueList_OnRemove);
        }

        #endregion

        #region Methods

        public bool IsInsert()
        {
            // Both a null and a default row version mean there is no database timestamp yet, so
            // the entity counts as an insert.
            return (_rowVersion == null) || (_rowVersion == DefaultRowVersion);
        }

        public void MarkAsNew()
        {
            // Resetting the version, then cascading through both sets, turns this entity and every
            // child into inserts.
            _rowVersion = DefaultRowVersion;

            foreach (var item in _dataSetInputVariableList)
            {
                item.MarkAsNew();
            }

            foreach (var item in _recodedVariableValueList)
            {
                item.MarkAsNew();
            }
        }

        /// <summary>
        /// Clears the change flag and forgets pending deletions, recursively for the children;
        /// afterwards this entity no longer tracks which persisted children were removed.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
            _deletedDataSetInputVariableList.Clear();

            foreach (var item in _dataSetInputVariableList)
            {
                item.Reset();
            }

            _deletedRecodedVariableValueList.Clear();

            foreach (var item in _recodedVariableValueList)
            {
                item.Reset();
            }
        }

        public DataSetOutputVariable Clone()
        {
            // MemberwiseClone copies every field, including both child sets, both deleted lists,
            // GlobalId and RowVersion, so at this point the clone shares the original's
            // collections.
            var clone = (DataSetOutputVariable)MemberwiseClone();

            // Gives the clone its own deleted list, although the entries are the same child
            // objects as the original's.
            clone._deletedDataSetInputVariableList = new List<DataSetInputVariable>(_deletedDataSetInputVariableList);
            // A fresh set must replace the shared one before any add. Its callbacks bind to the
            // clone, and adding to the shared set would alter the original while it is being
            // enumerated.
            clone.CreateNewDataSetInputVariableList();

            foreach (var item in DataSetInputVariableList)
            {
                // Each add runs the clone's OnAdd, which stamps the clone's key and DataSetId on
                // the copied child.
                clone.DataSetInputVariableList.Add(item.Clone());
            }

            clone._deletedRecodedVariableValueList = new List<RecodedVariableValue>(_deletedRecodedVariableValueList);
            clone.CreateNewRecodedVariableValueList();

            foreach (var item in RecodedVariableValueList)
            {
                clone.RecodedVariableValueList.Add(item.Clone());
            }

            // The clone keeps the original's GlobalId and RowVersion; MarkAsNew is needed for it
            // to count as an insert.
            return clone;
        }

        #endregion

        #region Public Properties

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_dataSetOutputVariableId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int DataSetOutputVariableId
        {
            get
            {
                return _dataSetOutputVariableId;
            }
            set
            {
                if ((_dataSetOutputVariableId != value))
                {
                    OnPropertyChanging("DataSetOutputVariableId");
                    _dataSetOutputVariableId = value;
                    // Runs between the field write and OnPropertyChanged, so listeners see
                    // children that already carry the new key. For example, a database-generated
                    // id of 57 lands on every input variable and recoded value.
                    UpdateChildrensPrimaryKey();
                    OnPropertyChanged("DataSetOutputVariableId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_dataSetId", DbType = "int NOT NULL", CanBeNull = false)]
        public int DataSetId
        {
            get
            {
                return _dataSetId;
            }
            set
            {
                if ((_dataSetId != value))
                {
                    OnPropertyChanging("DataSetId");
                    _dataSetId = value;
                    OnPropertyChanged("DataSetId");
                    // Cascades the new DataSetId to input variables only, and only after listeners
                    // have been notified; recoded values are not touched.
                    OnDataSetIdChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_outputVariableTypeId", DbType = "int NOT NULL", CanBeNull = false)]
        public int OutputVariableTypeId
        {
            get
            {
                return _outputVariableTypeId;
            }
            set
            {
                if ((_outputVariableTypeId != value))
                {
                    OnPropertyChanging("OutputVariableTypeId");
                    _outputVariableTypeId = value;
                    OnPropertyChanged("OutputVariableTypeId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_includeMissingValues", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool IncludeMissingValues
        {
            get
            {
                return _includeMissingValues;
            }
            set
            {
                if ((_includeMissingValues != value))
                {
                    OnPropertyChanging("IncludeMissingValues");
                    _includeMissingValues = value;
                    OnPropertyChanged("IncludeMissingValues");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_applyIntervalsMethodId", DbType = "int NOT NULL", CanBeNull = false)]
        public int ApplyIntervalsMethodId
        {
            get
            {
                return _applyIntervalsMethodId;
            }
            set
            {
                if (_applyIntervalsMethodId != value)
                {
                    OnPropertyChanging("ApplyIntervalsMethodId");
                    _applyIntervalsMethodId = value;
                    OnPropertyChanged("ApplyIntervalsMethodId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_displayOrder", DbType = "int NOT NULL", CanBeNull = false)]
        public int DisplayOrder
        {
            get
            {
                return _displayOrder;
            }
            set
            {
                if ((_displayOrder != value))
                {
                    OnPropertyChanging("DisplayOrder");
                    _displayOrder = value;
                    OnPropertyChanged("DisplayOrder");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_displayName", DbType = "varchar(120)")]
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                // The value is normalized by TrimAndNullOutEmptyString before the comparison, so
                // input that normalizes to the stored value raises no change events.
                value = value.TrimAndNullOutEmptyString();

                if ((_displayName != value))
                {
                    OnPropertyChanging("DisplayName");
                    _displayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_dataExportName", DbType = "varchar(80)")]
        public string DataExportName
        {
            get
            {
                return _dataExportName;
            }
            set
            {
                // Same normalize-then-compare rule as DisplayName; the column holds at most 80
                // characters.
                value = value.TrimAndNullOutEmptyString();

                if ((_dataExportName != value))
                {
                    OnPropertyChanging("DataExportName");
                    _dataExportName = value;
                    OnPropertyChanged("DataExportName");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_description", DbType = "varchar(500)")]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                // Same normalize-then-compare rule; the column holds at most 500 characters.
                value = value.TrimAndNullOutEmptyString();

                if ((_description != value))
                {
                    OnPropertyChanging("Description");
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_scriptLanguageId", DbType = "int")]
        public int? ScriptLanguageId
        {
            get
            {
                return _scriptLanguageId;
            }
            set
            {
                // Lifted nullable comparison: null to 3 and 3 to null both count as changes, while
                // null to null does not.
                if ((_scriptLanguageId != value))
                {
                    OnPropertyChanging("ScriptLanguageId");
                    _scriptLanguageId = value;
                    OnPropertyChanged("ScriptLanguageId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_expression", DbType = "varchar(500)")]
        public string Expression
        {
            get
            {
                return _expression;
            }
            set
            {
                // Same normalize-then-compare rule as the other string columns; the column holds
                // at most 500 characters.
                value = value.TrimAndNullOutEmptyString();

                if ((_expression != value))
                {
                    OnPropertyChanging("Expression");
                    _expression = value;
                    OnPropertyChanged("Expression");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_userDefinedFunctions", DbType = "varchar(Max)")]
        public string UserDefinedFunctions
        {
            get
            {
                return _userDefinedFunctions;
            }
            set
            {
                // Same normalize-then-compare rule, for a varchar(Max) column.
                value = value.TrimAndNullOutEmptyString();

                if (_userDefinedFunctions != value)
                {
                    OnPropertyChanging("UserDefinedFunctions");
                    _userDefinedFunctions = value;
                    OnPropertyChanged("UserDefinedFunctions");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_globalId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false)]
        public Guid GlobalId
        {
            get
            {
                return _globalId;
            }
            set
            {
                if ((_globalId != value))
                {
                    OnPropertyChanging("GlobalId");
                    _globalId = value;
                    OnPropertyChanged("GlobalId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_rowVersion", DbType = "timestamp NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true)]
        public Binary RowVersion
        {
            get
            {
                return _rowVersion;
            }
            set
            {
                if ((_rowVersion != value))
                {
                    OnPropertyChanging("RowVersion");
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called from the DataSetOutputVariableId setter; walks both sets so every child's foreign
        /// key follows the parent's key.
        /// </summary>
        private void UpdateChildrensPrimaryKey()
        {
            foreach (var item in DataSetInputVariableList)
            {
                item.DataSetOutputVariableId = DataSetOutputVariableId;
            }

            foreach (var item in RecodedVariableValueList)
            {
                item.DataSetOutputVariableId = DataSetOutputVariableId;
            }
        }

        private void CreateNewDataSetInputVariableList()
        {
            // The handlers passed here are bound to whichever instance calls this method, which is
            // why Clone calls it on the clone.
            _dataSetInputVariableList = new EntitySet<DataSetInputVariable>(DataSetInputVariableList_OnAdd, DataSetInputVariableList_OnRemove);
        }

        /// <summary>
        /// Represents the child collection for the DataSetOutputVariable/DataSetInputVariable relationship.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_DataSetInputVariable_DataSetOutputVariable", Storage = "_dataSetInputVariableList", ThisKey = "DataSetOutputVariableId", OtherKey = "DataSetOutputVariableId")]
        public EntitySet<DataSetInputVariable> DataSetInputVariableList
        {
            get
            {
                return _dataSetInputVariableList;
            }
            set
            {
                // Assign replaces the contents but keeps this set and its callbacks in place.
                _dataSetInputVariableList.Assign(value);
            }
        }

        /// <summary>
        /// Exposes pending deletions within the assembly; Reset empties the list.
        /// </summary>
        internal List<DataSetInputVariable> DeletedDataSetInputVariableList
        {
            get
            {
                return _deletedDataSetInputVariableList;
            }
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void DataSetInputVariableList_OnAdd(DataSetInputVariable entity)
        {
            // Stamps the parent key, then the DataSetId through OnDataSetInputVariableAdded, so a
            // newly added input variable matches its parent in both.
            entity.DataSetOutputVariableId = _dataSetOutputVariableId;
            OnDataSetInputVariableAdded(entity);
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void DataSetInputVariableList_OnRemove(DataSetInputVariable entity)
        {
            // Only children already in the database are queued; a child that was never saved is
            // just dropped, since there is no row to delete.
            if (entity.IsInsert() == false)
            {
                _deletedDataSetInputVariableList.Add(entity);
            }
        }

        private void CreateNewRecodedVariableValueList()
        {
            _recodedVariableValueList = new EntitySet<RecodedVariableValue>(RecodedVariableValueList_OnAdd, RecodedVariableValueList_OnRemove);
        }

        /// <summary>
        /// Represents the child collection for the DataSetOutputVariable/RecodedVariableValue relationship.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_RecodedVariableValue_DataSetOutputVariable", Storage = "_recodedVariableValueList", ThisKey = "DataSetOutputVariableId", OtherKey = "DataSetOutputVariableId")]
        public EntitySet<RecodedVariableValue> RecodedVariableValueList
        {
            get
            {
                return _recodedVariableValueList;
            }
            set
            {
                _recodedVariableValueList.Assign(value);
            }
        }

        internal List<RecodedVariableValue> DeletedRecodedVariableValueList
        {
            get
            {
                return _deletedRecodedVariableValueList;
            }
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void RecodedVariableValueList_OnAdd(RecodedVariableValue entity)
        {
            // Only the parent key is stamped here; unlike input variables, recoded values get no
            // DataSetId.
            entity.DataSetOutputVariableId = _dataSetOutputVariableId;
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void RecodedVariableValueList_OnRemove(RecodedVariableValue entity)
        {
            if (entity.IsInsert() == false)
            {
                _deletedRecodedVariableValueList.Add(entity);
            }
        }

        #endregion

        #region Partial Methods (Auditing)

        #region General

        public override Type GetEntityType()
        {
            return _type;
        }

        #endregion

        #endregion

        #region Manual Extension
        /// <summary>
        /// Takes the snapshot behind DataExportNameOriginal; until this runs, that property returns
        /// null.
        /// </summary>
        private void OnLoaded()
        {
            _dataExportNameOriginal = DataExportName;
        }

        private void OnDataSetIdChanged()
        {
            foreach (var it in _dataSetInputVariableList)
            {
                it.DataSetId = DataSetId;
            }
        }

        private void OnDataSetInputVariableAdded(DataSetInputVariable entity)
        {
            entity.DataSetId = DataSetId;
        }

        public ApplyIntervalsMethod ApplyIntervalsMethod
        {
            // Casts the stored id with no range check, so an id with no matching member comes back
            // as an unnamed enum value.
            get { return (ApplyIntervalsMethod)_applyIntervalsMethodId; }
            set { ApplyIntervalsMethodId = (int)value; }
        }

        public String Code
        {
            get
            {
                // Normal and NumericCalculationBased variables take their code from the first
                // input variable, which must exist; all other types use their own DataExportName.
                if ((OutputVariableTypeId == (int)OutputVariableType.Normal) || (OutputVariableTypeId == (int)OutputVariableType.NumericCalculationBased))
                    return FirstDataSetInputVariable.DataExportName;
                else
                    return DataExportName;
            }
        }

        public String DataExportNameOriginal
        {
            get
            {
                return _dataExportNameOriginal;
            }
        }

        /// <summary>
        /// Not mapped to any column, so it is never loaded or saved with the row.
        /// </summary>
        public double? DisplayOrderNew { get; set; }

        public int EntityId
        {
            get
            {
                // Types other than Normal and NumericCalculationBased return -1 without reading
                // the input list.
                if (OutputVariableType == OutputVariableType.Normal || OutputVariableType == OutputVariableType.NumericCalculationBased)
                {
                    return FirstDataSetInputVariable.EntityId;
                }

                return -1;
            }
        }

        public DataSetInputVariable FirstDataSetInputVariable
        {
            // Indexes position 0 directly, so every caller that reaches this property needs at
            // least one input variable in the set.
            get { return DataSetInputVariableList[0]; }
        }

        public Boolean IsExportable
        {
            get 
            {
                // && binds tighter than ||. Types other than Normal and NumericCalculationBased
                // are exportable outright, while those two defer to the first input's
                // IsExportable.
                return (
                    (OutputVariableTypeId != (int)OutputVariableType.Normal) &&
                    (OutputVariableType != OutputVariableType.NumericCalculationBased) ||
                    FirstDataSetInputVariable.IsExportable); 
            }
        }

        public Boolean IsMedicationOrMedicationGroup
        {
            get 
            { 
                // Only the Normal type qualifies, and the first input is read only in that case;
                // NumericCalculationBased always gives false.
                return (
                    (OutputVariableTypeId == (int)OutputVariableType.Normal) &&
                    (
                    (FirstDataSetInputVariable.EntityType == DataSetExportableEntityType.Medication) ||
                    (FirstDataSetInputVariable.EntityType == DataSetExportableEntityType.MedicationGroup)
                    )
                ); 
            }
        }

        public Boolean IsVariableOrNumericCalculation
        {
            get 
            {
                // Checked first, so NumericCalculationBased returns true without reading any input
                // variable.
                if (OutputVariableType == OutputVariableType.NumericCalculationBased)
                {
                    return true;
                }
                else if (OutputVariableTypeId == (int)OutputVariableType.Normal)
                {
                    return FirstDataSetInputVariable.EntityType == DataSetExportableEntityType.Variable ||
                        FirstDataSetInputVariable.EntityType == DataSetExportableEntityType.SystemVariable;
                }
                else
                {
                    return false;
                }
            }
        }

        public String Name
        {
            get { return DisplayName; }
        }

        public OutputVariableType OutputVariableType
        {
            // Both accessors go through the id, so the setter raises the same change events as
            // OutputVariableTypeId.
            get { return (OutputVariableType)_outputVariableTypeId; }
            set { OutputVariableTypeId = (int)value; }
        }

        public ScriptLanguage ScriptLanguage
        {
            // Reads .Value, so with ScriptLanguageId unset this throws InvalidOperationException;
            // check ScriptLanguageId first when it may be null.
            get { return (ScriptLanguage)_scriptLanguageId.Value; }
            set { ScriptLanguageId = (int)value; }
        }

        public VariableGroupCategory VariableGroupCategory
        {
            get 
            {
                // For example, a Recoded variable with ApplyIntervalsMethod DoNotApply gives
                // ProjectSubject, and any other method gives Interval. Normal and
                // NumericCalculationBased copy the first input's Category.
                if (_outputVariableTypeId == (int)OutputVariableType.Normal ||
                                    OutputVariableType == OutputVariableType.NumericCalculationBased)
                {
                    return DataSetInputVariableList[0].Category;
                }
                else if (ApplyIntervalsMethod == ApplyIntervalsMethod.DoNotApply)
                {
                    return VariableGroupCategory.ProjectSubject;
                }
                else
                {
                    return VariableGroupCategory.Interval;
                }
            }
        }

        public String VariableName
        {
            get 
            {
                // Same type split as Code, but returns display names instead of export names.
                if ((OutputVariableTypeId == (int)OutputVariableType.Normal) || (OutputVariableType == OutputVariableType.NumericCalculationBased))
                {
                    return FirstDataSetInputVariable.DisplayName;
                }
                else
                {
                    return DisplayName;
                }
            }
        }

        /// <summary>
        /// Property to determine whether or not the data set output variable has data based on the current
        /// filter values.
        /// </summary>
        public bool HasData { get; set; }

        /// <summary>
        /// Used to sort/order the DataSetOutputVariable across entire Data Set, not just within a given Data Set grouping (subject variables, interval variables, etc).
        /// </summary>
        public int CompareTo(DataSetOutputVariable y)
        {
            // The ordering rules themselves live in EntityUtils.CompareOrderedEntities.
            return EntityUtils.CompareOrderedEntities(this, y);
        }

        #endregion

        #region Metadata
        static DataSetOutputVariable()
        {
            // Overwrites the DataExportName metadata created by the field initializer with
            // EntityConstants.DataExportName.
            ClassMetadata.Instance.DataExportName = EntityConstants.DataExportName;
        }

        public ClassMetadata Metadata
        {
            // Every instance returns the same singleton.
            get { return ClassMetadata.Instance; }
        }

        public class ClassMetadata
        {
            /// <summary>
            /// The private constructor keeps _instance the only ClassMetadata object.
            /// </summary>
            private ClassMetadata() { }

            private readonly static ClassMetadata _instance = new ClassMetadata();

            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            /// <summary>
            /// The second argument is true exactly for the NOT NULL columns. The third matches the
            /// varchar length: 0 for the varchar(Max) column, and null for columns that are not
            /// strings.
            /// </summary>
            public PropertyMetadata DataSetOutputVariableId = new PropertyMetadata("DataSetOutputVariableId", true, default(int?), typeof(int), false);
            public PropertyMetadata DataSetId = new PropertyMetadata("DataSetId", true, default(int?), typeof(int), false);
            public PropertyMetadata OutputVariableTypeId = new PropertyMetadata("OutputVariableTypeId", true, default(int?), typeof(int), false);
            public PropertyMetadata IncludeMissingValues = new PropertyMetadata("IncludeMissingValues", true, default(int?), typeof(bool), false);
            public PropertyMetadata ApplyIntervalsMethodId = new PropertyMetadata("ApplyIntervalsMethodId", true, default(int?), typeof(int), false);
            public PropertyMetadata DisplayOrder = new PropertyMetadata("DisplayOrder", true, default(int?), typeof(int), false);
            public PropertyMetadata DisplayName = new PropertyMetadata("DisplayName", false, (int?)120, typeof(string), false);
            public PropertyMetadata DataExportName = new PropertyMetadata("DataExportName", false, (int?)80, typeof(string), false);
            public PropertyMetadata Description = new PropertyMetadata("Description", false, (int?)500, typeof(string), false);
            public PropertyMetadata ScriptLanguageId = new PropertyMetadata("ScriptLanguageId", false, default(int?), typeof(int), false);
            public PropertyMetadata Expression = new PropertyMetadata("Expression", false, (int?)500, typeof(string), false);
            public PropertyMetadata UserDefinedFunctions = new PropertyMetadata("UserDefinedFunctions", false, (int?)0, typeof(string), false);
            public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, default(int?), typeof(Guid), false);
            public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, default(int?), typeof(Binary), false);
        }
        #endregion
    }
}
