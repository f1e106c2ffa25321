/*
 * Maps one row of dbo.DataSetInputVariable for LINQ to SQL, linking a data set output variable to
 * a single exportable entity: a variable, a system-calculated variable, a medication or a
 * medication group, each held in its own nullable id column. SetEntityId writes an id into the
 * column that matches the entity type, and EntityId and EntityType read the columns back in the
 * same fixed priority order, so the two always describe the same column. Each column setter
 * compares first and raises OnPropertyChanging and OnPropertyChanged only on a real change. The
 * database-generated row version decides between insert and update: a null row version means the
 * row has not been stored yet.
 */
#region

using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

#endregion

namespace CymeVik.Business.DataSets
{
    /// <summary>
    /// Only members with a Column attribute are mapped to the table; the plain auto-properties in
    /// the Properties region live in memory only.
    /// </summary>
    [Table(Name = "dbo.DataSetInputVariable")]
    public class DataSetInputVariable : PersistenceBase
    {
        #region Class Level Variables

        private int _dataSetInputVariableId;
        private int _dataSetOutputVariableId;
        private int _dataSetId;
        /// <summary>
        /// Holds a VariableGroupCategory value as its int; Category casts it in both directions.
        /// </summary>
        private int _categoryId;
        private int? _projectId;
        private int? _medicationId;
        private int? _medicationGroupId;
        private int? _variableId;
        private int? _systemVariableId;
        private int? _intervalId;
        private int? _outputIntervalId;
        /// <summary>
        /// Mapped to varchar(5), and ClassMetadata gives 5 for this column as well.
        /// </summary>
        private string _dataSetVariableAlias;
        private bool _isInCalculation;

        #endregion

        #region Extensibility Method Definitions

        #endregion

        #region Properties

        /// <summary>
        ///* True if this is a non-output DataSetInputVariable for a DataSetEditorInterval
        /// </summary>
        public bool IsForDataSetIntervals
        {
            // Within the Interval category, this is the opposite of IsForSpecificInterval: it is
            // true only when neither IntervalId nor OutputIntervalId is set. For any other
            // category it is false whatever the interval ids hold.
            get { return Category == VariableGroupCategory.Interval && IntervalId == null && OutputIntervalId == null; }
        }

        /// <summary>
        /// The database fills this timestamp on each write, and it is used for concurrency checks.
        /// IsInsert treats a null value as "not yet stored", so the constructor that takes a row
        /// version marks the object as an existing row.
        /// </summary>
        [Column(Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true,
            IsVersion = true, CanBeNull = false)] private Binary _rowVersion;

        public VariableGroupCategory Category
        {
            get { return (VariableGroupCategory) _categoryId; }
            // The setter goes through CategoryId rather than the field, so a change of category
            // still raises the change notifications.
            set { CategoryId = (int) value; }
        }

        public string DataExportName { get; set; }
        public string DisplayName { get; set; }

        /// <summary>
        /// Returns the first id column that is set, checked in the order variable, system variable,
        /// medication, medication group. For example, with VariableId = 12 and MedicationId = 7,
        /// the result is 12. When all four are null it throws a plain Exception, so callers must
        /// set an entity first.
        /// </summary>
        public int EntityId
        {
            get
            {
                if (VariableId != null)
                {
                    return VariableId.Value;
                }
                if (SystemVariableId != null)
                {
                    return SystemVariableId.Value;
                }
                if (MedicationId != null)
                {
                    return MedicationId.Value;
                }
                if (MedicationGroupId != null)
                {
                    return MedicationGroupId.Value;
                }
                throw new Exception("Tried to get EntityId before enough data was available to make determination");
            }
        }

        /// <summary>
        /// Uses the same priority order as EntityId, so a row whose VariableId is set reports
        /// Variable even if a medication id is also present. It throws the same kind of Exception
        /// when no id column is set.
        /// </summary>
        public DataSetExportableEntityType EntityType
        {
            get
            {
                if (VariableId != null)
                {
                    return DataSetExportableEntityType.Variable;
                }
                if (SystemVariableId != null)
                {
                    return DataSetExportableEntityType.SystemCalculatedVariable;
                }
                if (MedicationId != null)
                {
                    return DataSetExportableEntityType.Medication;
                }
                if (MedicationGroupId != null)
                {
                    return DataSetExportableEntityType.MedicationGroup;
                }
                throw new Exception("Tried to get EntityType before enough data was available to make determination");
            }
        }

        /// <summary>
        /// Numeric form of EntityType; it throws whenever EntityType throws.
        /// </summary>
        public int EntityTypeId
        {
            get { return (int) EntityType; }
        }

        public string IntervalName { get; set; }

        /// <summary>
        /// Defaults to true, so a new row is exportable until something clears the flag. The flag
        /// has no Column attribute and is not persisted.
        /// </summary>
        private bool _isExportable = true;

        public bool IsExportable
        {
            get { return _isExportable; }
            set { _isExportable = value; }
        }

        public bool IsForNameField
        {
            get
            {
                // SystemVariableId is nullable, and comparing a null with an int yields false, so
                // a row without a system variable is never a name field.
                return SystemVariableId == SystemVariableEnum.LastName.IntValue ||
                       SystemVariableId == SystemVariableEnum.FirstName.IntValue ||
                       SystemVariableId == SystemVariableEnum.MiddleInitial.IntValue;
            }
        }

        public bool IsForProjectSpecificId
        {
            get { return SystemVariableId == SystemVariableEnum.ProjectSpecificId.IntValue; }
        }

        internal bool IsForSpecificInterval
        {
            // True as soon as either interval id is set; IsForDataSetIntervals additionally
            // requires the Interval category and both ids to be null.
            get { return IntervalId != null || OutputIntervalId != null; }
        }

        public bool IsForReferenceId
        {
            get { return SystemVariableId == SystemVariableEnum.ReferenceId.IntValue; }
        }

        internal int? VariableGroupId { get; set; }

        public VariableType VariableType { get; set; }

        #endregion
        
        #region IPersistence Members

        /// <summary>
        /// Chains to the default constructor first, so OnCreated runs before the row version is
        /// assigned. A non-null rowVersion then makes IsInsert return false.
        /// </summary>
        public DataSetInputVariable(Binary rowVersion) : this()
        {
            _rowVersion = rowVersion;
        }

        /// <summary>
        /// Variable and SystemCalculatedVariable share one branch:
        /// SystemVariableEnum.IsSystemVariable decides the column, so an id that it recognises
        /// lands in SystemVariableId even when Variable was passed. Only the chosen column is
        /// written and the others keep their values, so EntityId still reports an earlier column if
        /// that column ranks higher.
        /// </summary>
        public void SetEntityId(int entityId, DataSetExportableEntityType entityType)
        {
            switch (entityType)
            {
                case DataSetExportableEntityType.Variable:
                case DataSetExportableEntityType.SystemCalculatedVariable:
                    if (SystemVariableEnum.IsSystemVariable(entityId))
                    {
                        SystemVariableId = entityId;
                    }
                    else
                    {
                        VariableId = entityId;
                    }
                    break;
                case DataSetExportableEntityType.Medication:
                    MedicationId = entityId;
                    break;
                case DataSetExportableEntityType.MedicationGroup:
                    MedicationGroupId = entityId;
                    break;
                default:
                    // Any entity type outside the four listed here is rejected with a plain
                    // Exception.
                    throw new Exception("Invalid EntityType: " + entityType);
            }
        }

        #endregion

        #region Methods

        private void OnCreated()
        {
            // On a new object the field is still 0 when this runs, and whatever EntityIdManager
            // returns is stored directly in the field. Writing the field instead of the property
            // raises no change notification during construction.
            _dataSetInputVariableId = EntityIdManager.GetNextIdIfNecessary(_dataSetInputVariableId);
        }

        #endregion

        [DebuggerStepThrough]
        public DataSetInputVariable()
        {
            OnCreated();
        }

        /// <summary>
        /// Every instance returns the same static ClassMetadata object.
        /// </summary>
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
        }

        public override Type GetEntityType()
        {
            // The Type is cached once in a static field instead of calling GetType on each call.
            return _type;
        }

        private static readonly Type _type = typeof (DataSetInputVariable);

        /// <summary>
        /// Holds one PropertyMetadata per mapped column. The second argument is true for exactly
        /// the columns declared NOT NULL, and the size argument is set only for the varchar(5)
        /// alias.
        /// </summary>
        public class ClassMetadata
        {
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            public PropertyMetadata DataSetInputVariableId = new PropertyMetadata("DataSetInputVariableId", true, null, typeof (int));
            public PropertyMetadata DataSetOutputVariableId = new PropertyMetadata("DataSetOutputVariableId", true, null, typeof(int));
            public PropertyMetadata DataSetId = new PropertyMetadata("DataSetId", true, null, typeof(int));
            public PropertyMetadata CategoryId = new PropertyMetadata("CategoryId", true, null, typeof(int));
            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", false, null, typeof(int));
            public PropertyMetadata MedicationId = new PropertyMetadata("MedicationId", false, null, typeof(int));
            public PropertyMetadata MedicationGroupId = new PropertyMetadata("MedicationGroupId", false, null, typeof(int));
            public PropertyMetadata VariableId = new PropertyMetadata("VariableId", false, null, typeof(int));
            public PropertyMetadata SystemVariableId = new PropertyMetadata("SystemVariableId", false, null, typeof(int));
            public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", false, null, typeof(int));
            public PropertyMetadata OutputIntervalId = new PropertyMetadata("OutputIntervalId", false, null, typeof(int));
            public PropertyMetadata DataSetVariableAlias = new PropertyMetadata("DataSetVariableAlias", false, 5, typeof(string));
            public PropertyMetadata IsInCalculation = new PropertyMetadata("IsInCalculation", true, null, typeof(bool));
            public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(byte[]));

            /// <summary>
            /// The private constructor together with the static _instance keeps a single shared
            /// instance.
            /// </summary>
            private ClassMetadata()
            {
            }

            private static readonly ClassMetadata _instance = new ClassMetadata();
        }

        #region IPersistence Methods

        public bool IsInsert()
        {
            // A row counts as new until the database has handed back a row version.
            return _rowVersion == null;
        }

        public void MarkAsNew()
        {
            // Clearing the row version makes the next save treat the row as an insert.
            // DataSetInputVariableId is left unchanged.
            _rowVersion = null;
        }

        public void Reset()
        {
            // Only clears the inherited IsModified flag; the field values stay as they are.
            IsModified = false;
        }

        public DataSetInputVariable Clone()
        {
            // MemberwiseClone makes a shallow copy: the clone shares the same Binary row version
            // object and keeps the same id, so it counts as an existing row unless MarkAsNew is
            // called on it.
            var clone = (DataSetInputVariable) MemberwiseClone();
            return clone;
        }

        #endregion

        #region Columns

        /// <summary>
        /// The database generates this identity on insert. The value set in OnCreated only serves
        /// until then.
        /// </summary>
        [Column(Name = "DataSetInputVariableId", Storage = "_dataSetInputVariableId", DbType = "int NOT NULL IDENTITY",
            IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int DataSetInputVariableId
        {
            get { return _dataSetInputVariableId; }
            set
            {
                // Each column setter compares before it notifies, so assigning the current value
                // raises no events.
                if (_dataSetInputVariableId != value)
                {
                    OnPropertyChanging("DataSetInputVariableId");
                    _dataSetInputVariableId = value;
                    // Runs after the new key is stored and before OnPropertyChanged, so listeners
                    // see a key that is already propagated.
                    UpdateChildrensPrimaryKey();
                    OnPropertyChanged("DataSetInputVariableId");
                }
            }
        }

        [Column(Name = "DataSetOutputVariableId", Storage = "_dataSetOutputVariableId", DbType = "int NOT NULL",
            CanBeNull = false)]
        public int DataSetOutputVariableId
        {
            get { return _dataSetOutputVariableId; }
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

        [Column(Name = "DataSetId", Storage = "_dataSetId", DbType = "int NOT NULL", CanBeNull = false)]
        public int DataSetId
        {
            get { return _dataSetId; }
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

        [Column(Name = "CategoryId", Storage = "_categoryId", DbType = "int NOT NULL", CanBeNull = false)]
        public int CategoryId
        {
            get { return _categoryId; }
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

        [Column(Name = "ProjectId", Storage = "_projectId", DbType = "int")]
        public int? ProjectId
        {
            get { return _projectId; }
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

        [Column(Name = "MedicationId", Storage = "_medicationId", DbType = "int")]
        public int? MedicationId
        {
            get { return _medicationId; }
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

        [Column(Name = "MedicationGroupId", Storage = "_medicationGroupId", DbType = "int")]
        public int? MedicationGroupId
        {
            get { return _medicationGroupId; }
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

        [Column(Name = "VariableId", Storage = "_variableId", DbType = "int")]
        public int? VariableId
        {
            get { return _variableId; }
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

        [Column(Name = "SystemVariableId", Storage = "_systemVariableId", DbType = "int")]
        public int? SystemVariableId
        {
            get { return _systemVariableId; }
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

        [Column(Name = "IntervalId", Storage = "_intervalId", DbType = "int")]
        public int? IntervalId
        {
            get { return _intervalId; }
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

        [Column(Name = "OutputIntervalId", Storage = "_outputIntervalId", DbType = "int")]
        public int? OutputIntervalId
        {
            get { return _outputIntervalId; }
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

        [Column(Name = "DataSetVariableAlias", Storage = "_dataSetVariableAlias", DbType = "varchar(5)")]
        public string DataSetVariableAlias
        {
            get { return _dataSetVariableAlias; }
            set
            {
                // The incoming value passes through TrimAndNullOutEmptyString before the
                // comparison, so it is the normalised form that gets compared and stored.
                value = value.TrimAndNullOutEmptyString();
                if (_dataSetVariableAlias != value)
                {
                    OnPropertyChanging("DataSetVariableAlias");
                    _dataSetVariableAlias = value;
                    OnPropertyChanged("DataSetVariableAlias");
                }
            }
        }

        /// <summary>
        /// The tinyint column is exposed as a bool here.
        /// </summary>
        [Column(Name = "IsInCalculation", Storage = "_isInCalculation", DbType = "tinyint NOT NULL",
            CanBeNull = false)]
        public bool IsInCalculation
        {
            get { return _isInCalculation; }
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

        #endregion

        #region Children

        /// <summary>
        /// No child rows are mapped for this entity, so the body is empty and a key change has
        /// nothing to update.
        /// </summary>
        private void UpdateChildrensPrimaryKey()
        {
        }

        #endregion
    }
}
