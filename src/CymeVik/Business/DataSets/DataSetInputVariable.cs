/*
 * Maps one row of dbo.DataSetInputVariable through LINQ to SQL attributes and exposes the
 * properties derived from it. Each mapped property setter raises the changing and changed
 * notifications only when the incoming value differs from the stored one. The row version field
 * decides whether a save counts as an insert. EntityId and EntityType pick the first non-null of
 * VariableId, SystemVariableId, MedicationId and MedicationGroupId in that order, and SetEntityId
 * writes exactly one of those columns. ClassMetadata repeats each column's name, NOT NULL flag,
 * length and CLR type for callers that need them without reflection.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Enums;
using System.Diagnostics;

using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
namespace CymeVik.Business.DataSets
{
    /// <summary>
    /// Columns carry ColumnAttribute. Properties without it (DataExportName, DisplayName,
    /// IntervalName, IsExportable, VariableGroupId, VariableType) are not part of this table
    /// mapping.
    /// </summary>
    [TableAttribute(Name = "dbo.DataSetInputVariable")]
    public class DataSetInputVariable : PersistenceBase
    {
        private int _dataSetInputVariableId;
        
        private int _dataSetOutputVariableId;
        
        private int _dataSetId;
        
        private int _categoryId;
        
        private int? _projectId;
        
        private int? _medicationId;
        
        private int? _medicationGroupId;
        
        private int? _variableId;
        
        private int? _systemVariableId;
        
        private int? _intervalId;
        
        private int? _outputIntervalId;
        
        private string _dataSetVariableAlias;
        
        private bool _isInCalculation;

        /// <summary>
        /// Starting at DefaultRowVersion makes a freshly built object report IsInsert as true until
        /// a database-generated version is assigned.
        /// </summary>
        private Binary _rowVersion = DefaultRowVersion;

        /// <summary>
        /// Every instance returns the same shared ClassMetadata singleton.
        /// </summary>
        public ClassMetadata Metadata => ClassMetadata.Instance;

        /// <summary>
        /// Returns a cached static Type rather than calling GetType, so a subclass would still
        /// report DataSetInputVariable.
        /// </summary>
        public override Type GetEntityType()
        {
            return _type;
        }

        #region " New and Clone "
        /// <summary>
        /// The parameterless constructor runs OnCreated, which may replace the zero key with one
        /// from EntityIdManager.
        /// </summary>
        [DebuggerStepThrough()]
        public DataSetInputVariable()
        {
            OnCreated();
        }

        /// <summary>
        /// A null version or the default version both mean the row has not been stored yet, so the
        /// next save is an insert.
        /// </summary>
        public bool IsInsert()
        {
            return _rowVersion == null || _rowVersion == DefaultRowVersion;
        }

        /// <summary>
        /// Only the row version is reset; the key and all column values stay as they are, so the
        /// next save inserts the current values.
        /// </summary>
        public void MarkAsNew()
        {
            _rowVersion = DefaultRowVersion;
        }

        /// <summary>
        /// Clears only the modified flag; field values and row version are left unchanged.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy: the key and row version are copied too, and the
        /// clone shares the same Binary instance, so IsInsert gives the same answer for both
        /// objects.
        /// </summary>
        public DataSetInputVariable Clone()
        {
            return (DataSetInputVariable)MemberwiseClone();
        }
        #endregion

        #region " Properties "

        /// <summary>
        /// Primary key generated by the database identity. Like every mapped setter below, it
        /// notifies only on an actual change.
        /// </summary>
        [ColumnAttribute(Storage = "_dataSetInputVariableId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, Name = "DataSetInputVariableId", CanBeNull = false)]
        public int DataSetInputVariableId
        {
            get => _dataSetInputVariableId;
            set
            {
                // Skipping equal assignments keeps no-op writes from raising notifications.
                if (_dataSetInputVariableId != value)
                {
                    OnPropertyChanging("DataSetInputVariableId");
                    _dataSetInputVariableId = value;
                    OnPropertyChanged("DataSetInputVariableId");
                }
            }
        }
        [ColumnAttribute(Storage = "_dataSetOutputVariableId", DbType = "int NOT NULL",  Name = "DataSetOutputVariableId", CanBeNull = false)]
        public int DataSetOutputVariableId
        {
            get => _dataSetOutputVariableId;
            set
            {
                if (_dataSetOutputVariableId != value)
                {
                    OnPropertyChanging("DataSetOutputVariableId");
                    _dataSetOutputVariableId = value;
                    OnPropertyChanged("DataSetOutputVariableId");
                }
            }
        }

        [ColumnAttribute(Storage = "_dataSetId", DbType = "int NOT NULL",  Name = "DataSetId", CanBeNull = false)]
        public int DataSetId
        {
            get => _dataSetId;
            set
            {
                if (_dataSetId != value)
                {
                    OnPropertyChanging("DataSetId");
                    _dataSetId = value;
                    OnPropertyChanged("DataSetId");
                }
            }
        }

        [ColumnAttribute(Storage = "_categoryId", DbType = "int NOT NULL",  Name = "CategoryId", CanBeNull = false)]
        public int CategoryId
        {
            get => _categoryId;
            set
            {
                if (_categoryId != value)
                {
                    OnPropertyChanging("CategoryId");
                    _categoryId = value;
                    OnPropertyChanged("CategoryId");
                }
            }
        }

        /// <summary>
        /// For the nullable columns, the lifted != treats null versus a number as a change and null
        /// versus null as equal.
        /// </summary>
        [ColumnAttribute(Storage = "_projectId", DbType = "int",  Name = "ProjectId", CanBeNull = true)]
        public int? ProjectId
        {
            get => _projectId;
            set
            {
                if (_projectId != value)
                {
                    OnPropertyChanging("ProjectId");
                    _projectId = value;
                    OnPropertyChanged("ProjectId");
                }
            }
        }


        [ColumnAttribute(Storage = "_medicationId", DbType = "int",  Name = "MedicationId", CanBeNull = true)]
        public int? MedicationId
        {
            get => _medicationId;
            set
            {
                if (_medicationId != value)
                {
                    OnPropertyChanging("MedicationId");
                    _medicationId = value;
                    OnPropertyChanged("MedicationId");
                }
            }
        }


        [ColumnAttribute(Storage = "_medicationGroupId", DbType = "int",  Name = "MedicationGroupId", CanBeNull = true)]
        public int? MedicationGroupId
        {
            get => _medicationGroupId;
            set
            {
                if (_medicationGroupId != value)
                {
                    OnPropertyChanging("MedicationGroupId");
                    _medicationGroupId = value;
                    OnPropertyChanged("MedicationGroupId");
                }
            }
        }


        [ColumnAttribute(Storage = "_variableId", DbType = "int",  Name = "VariableId", CanBeNull = true)]
        public int? VariableId
        {
            get => _variableId;
            set
            {
                if (_variableId != value)
                {
                    OnPropertyChanging("VariableId");
                    _variableId = value;
                    OnPropertyChanged("VariableId");
                }
            }
        }

        [ColumnAttribute(Storage = "_systemVariableId", DbType = "int",  Name = "SystemVariableId", CanBeNull = true)]
        public int? SystemVariableId
        {
            get => _systemVariableId;
            set
            {
                if (_systemVariableId != value)
                {
                    OnPropertyChanging("SystemVariableId");
                    _systemVariableId = value;
                    OnPropertyChanged("SystemVariableId");
                }
            }
        }


        [ColumnAttribute(Storage = "_intervalId", DbType = "int",  Name = "IntervalId", CanBeNull = true)]
        public int? IntervalId
        {
            get => _intervalId;
            set
            {
                if (_intervalId != value)
                {
                    OnPropertyChanging("IntervalId");
                    _intervalId = value;
                    OnPropertyChanged("IntervalId");
                }
            }
        }

        [ColumnAttribute(Storage = "_outputIntervalId", DbType = "int",  Name = "OutputIntervalId", CanBeNull = true)]
        public int? OutputIntervalId
        {
            get => _outputIntervalId;
            set
            {
                if (_outputIntervalId != value)
                {
                    OnPropertyChanging("OutputIntervalId");
                    _outputIntervalId = value;
                    OnPropertyChanged("OutputIntervalId");
                }
            }
        }


        /// <summary>
        /// The column is varchar(5). The setter does not check length, so longer values reach the
        /// database unchanged.
        /// </summary>
        [ColumnAttribute(Storage = "_dataSetVariableAlias", DbType = "varchar(5)",  Name = "DataSetVariableAlias")]
        public string DataSetVariableAlias
        {
            get => _dataSetVariableAlias;
            set
            {
                // The value is normalised before the comparison, so assigning text that normalises
                // to the current value raises no notification.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_dataSetVariableAlias != value)
                {
                    OnPropertyChanging("DataSetVariableAlias");
                    _dataSetVariableAlias = value;
                    OnPropertyChanged("DataSetVariableAlias");
                }
            }
        }


        [ColumnAttribute(Storage = "_isInCalculation", DbType = "bit NOT NULL",  Name = "IsInCalculation", CanBeNull = false)]
        public bool IsInCalculation
        {
            get => _isInCalculation;
            set
            {
                if (_isInCalculation != value)
                {
                    OnPropertyChanging("IsInCalculation");
                    _isInCalculation = value;
                    OnPropertyChanged("IsInCalculation");
                }
            }
        }

        /// <summary>
        /// Timestamp column marked IsVersion and database-generated; its value replaces
        /// DefaultRowVersion once the row is stored.
        /// </summary>
        [ColumnAttribute(Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsVersion = true, IsDbGenerated = true, Name = "RowVersion", CanBeNull = false)]
        public Binary RowVersion
        {
            get => _rowVersion;
            set
            {
                if (_rowVersion != value)
                {
                    OnPropertyChanging("RowVersion");
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
        #endregion

        #region " Custom Methods "
        /// <summary>
        /// On a new object the field is still 0 here, and EntityIdManager's result overwrites it.
        /// </summary>
        private void OnCreated()
        {
            _dataSetInputVariableId = EntityIdManager.GetNextIdIfNecessary(_dataSetInputVariableId);
        }

        /// <summary>
        /// True only when the category is Interval and neither IntervalId nor OutputIntervalId is
        /// set; a row with either id set gives false even in the Interval category.
        /// </summary>
        public bool IsForDataSetIntervals
        {
            get
            {
                return this.Category == VariableGroupCategory.Interval
                       && this.IntervalId == null
                       && this.OutputIntervalId == null;
            }
        }

        /// <summary>
        /// Casts the raw CategoryId without validation, so an unknown number yields an undefined
        /// enum value. The setter goes through CategoryId so that notifications fire.
        /// </summary>
        public VariableGroupCategory Category
        {
            get => (VariableGroupCategory) _categoryId;
            set { this.CategoryId = (int)value; }
        }

        public string DataExportName { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// Checks the columns in a fixed priority order. Example: VariableId null, SystemVariableId
        /// 7 and MedicationId 3 returns 7. If all four are null it throws.
        /// </summary>
        public int EntityId
        {
            get
            {
                if (VariableId.HasValue)
                    return VariableId.Value;

                if (SystemVariableId.HasValue)
                    return SystemVariableId.Value;

                if (MedicationId.HasValue)
                    return MedicationId.Value;

                if (MedicationGroupId.HasValue)
                    return MedicationGroupId.Value;

                // Reached only when all four id columns are null, as on a new row before
                // SetEntityId.
                throw new Exception("Tried to get EntityId before enough data was available to make determination");
            }
        }

        /// <summary>
        /// Uses the same order as EntityId, so the two always describe the same column. The example
        /// above gives SystemVariable.
        /// </summary>
        public DataSetExportableEntityType EntityType
        {
            get
            {
                if (VariableId.HasValue)
                    return DataSetExportableEntityType.Variable;

                if (SystemVariableId.HasValue)
                    return DataSetExportableEntityType.SystemVariable;

                if (MedicationId.HasValue)
                    return DataSetExportableEntityType.Medication;

                if (MedicationGroupId.HasValue)
                    return DataSetExportableEntityType.MedicationGroup;

                throw new Exception("Tried to get EntityType before enough data was available to make determination");
            }
        }

        /// <summary>
        /// Throws in the same cases as EntityType because it reads that property.
        /// </summary>
        public int EntityTypeId => (int)this.EntityType;

        public string IntervalName { get; set; }

        /// <summary>
        /// Unmapped flag; the initializer on _isExportable makes it default to true.
        /// </summary>
        public bool IsExportable
        {
            get => _isExportable;
            set { _isExportable = value; }
        }

        private bool _isExportable = true;

        /// <summary>
        /// Comparing the nullable id with an int gives false when SystemVariableId is null, so rows
        /// without a system variable never match.
        /// </summary>
        public bool IsForNameField
        {
            get
            {
                return this.SystemVariableId == SystemVariableEnum.LastName.IntValue
                       || this.SystemVariableId == SystemVariableEnum.FirstName.IntValue
                       || this.SystemVariableId == SystemVariableEnum.MiddleInitial.IntValue;
            }
        }

        /// <summary>
        /// Also false when SystemVariableId is null.
        /// </summary>
        public bool IsForProjectSpecificId => this.SystemVariableId == SystemVariableEnum.ProjectSpecificId.IntValue;

        /// <summary>
        /// True for either of the two system variable ids; false when SystemVariableId is null.
        /// </summary>
        public bool IsForScreeningOrEnrollmentDate
        {
            get
            {
                return this.SystemVariableId == SystemVariableEnum.EnrollmentDate.IntValue
                       || this.SystemVariableId == SystemVariableEnum.ScreeningDate.IntValue;
            }
        }
        /// <summary>
        /// True when either interval id is set, regardless of Category; unlike
        /// IsForDataSetIntervals it ignores the category.
        /// </summary>
        internal bool IsForSpecificInterval
        {
            get
            {
                return this.IntervalId != null
                       || this.OutputIntervalId != null;
            }
        }
        /// <summary>
        /// Also false when SystemVariableId is null.
        /// </summary>
        public bool IsForReferenceId => this.SystemVariableId == SystemVariableEnum.ReferenceId.IntValue;

        internal int? VariableGroupId { get; set; }

        public VariableType VariableType { get; set; }
        #endregion

        #region " Constructors "
        /// <summary>
        /// Cached once per type and returned by GetEntityType.
        /// </summary>
        private static readonly Type _type = typeof(DataSetInputVariable);

        /// <summary>
        /// this() runs first, so OnCreated still assigns the key. The given version then replaces
        /// the default; passing null or DefaultRowVersion keeps IsInsert true.
        /// </summary>
        public DataSetInputVariable(Binary rowVersion) : this()
        {
            _rowVersion = rowVersion;
        }
        #endregion
        /// <summary>
        /// Writes one id column and leaves the others untouched. Because EntityId checks VariableId
        /// first, setting MedicationId on an object that already has a VariableId still reports
        /// Variable.
        /// </summary>
        public void SetEntityId(int entityId, DataSetExportableEntityType entityType)
        {
            switch (entityType)
            {
                // Variable and SystemVariable share a branch: SystemVariableEnum.IsSystemVariable,
                // not the passed type, decides which column receives the id.
                case DataSetExportableEntityType.SystemVariable:
                case DataSetExportableEntityType.Variable:
                    if (SystemVariableEnum.IsSystemVariable(entityId))
                        this.SystemVariableId = entityId;
                    else
                        this.VariableId = entityId;
                    return;

                case DataSetExportableEntityType.Medication:
                    this.MedicationId = entityId;
                    return;
                case DataSetExportableEntityType.MedicationGroup:
                    this.MedicationGroupId = entityId;
                    return;

                // Any other enum value, including undefined casts, throws with the value in the
                // message.
                default:
                    throw new Exception("Invalid EntityType: " + entityType);
            }
        }
        /// <summary>
        /// Private constructor plus a static Instance makes one shared copy. Each field pairs a
        /// column name with its details.
        /// </summary>
        public class ClassMetadata
        {
            public static ClassMetadata Instance { get; } = new ClassMetadata();

            /// <summary>
            /// The second argument is true exactly for the NOT NULL columns. The third is a length
            /// and is set only for DataSetVariableAlias, as 5 to match varchar(5).
            /// </summary>
            public PropertyMetadata DataSetInputVariableId = new("DataSetInputVariableId", true, null, typeof(int));
            public PropertyMetadata DataSetOutputVariableId = new("DataSetOutputVariableId", true, null, typeof(int));
            public PropertyMetadata DataSetId = new("DataSetId", true, null, typeof(int));
            public PropertyMetadata CategoryId = new("CategoryId", true, null, typeof(int));
            public PropertyMetadata ProjectId = new("ProjectId", false, null, typeof(int));
            public PropertyMetadata MedicationId = new("MedicationId", false, null, typeof(int));
            public PropertyMetadata MedicationGroupId = new("MedicationGroupId", false, null, typeof(int));
            public PropertyMetadata VariableId = new("VariableId", false, null, typeof(int));
            public PropertyMetadata SystemVariableId = new("SystemVariableId", false, null, typeof(int));
            public PropertyMetadata IntervalId = new("IntervalId", false, null, typeof(int));
            public PropertyMetadata OutputIntervalId = new("OutputIntervalId", false, null, typeof(int));
            public PropertyMetadata DataSetVariableAlias = new("DataSetVariableAlias", false, 5, typeof(string));
            public PropertyMetadata IsInCalculation = new("IsInCalculation", true, null, typeof(bool));
            public PropertyMetadata RowVersion = new("RowVersion", true, null, typeof(Binary));

            private ClassMetadata()
            {
            }
        }
    }
}
