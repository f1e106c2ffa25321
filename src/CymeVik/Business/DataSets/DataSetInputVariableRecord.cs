/*
 * Holds one row of data-set input variable columns as a LINQ to SQL-mapped record and turns it
 * into a DataSetInputVariable business entity. Each mapped property setter stores a value only
 * when it differs from the current one, and wraps the store between OnPropertyChanging and
 * OnPropertyChanged. String setters first pass the value through
 * StringUtils.TrimAndNullOutEmptyString. The row version decides whether the record counts as new:
 * it starts at DefaultRowVersion, MarkAsNew puts it back, and IsInsert reads it.
 * CreateDataSetInputVariable copies every column into the entity and then resets the entity, while
 * ClassMetadata lists per-property metadata through one shared instance.
 */
using System;
using System.Diagnostics;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.DataSets
{
    /// <summary>
    /// DefaultRowVersion, IsModified, OnPropertyChanging and OnPropertyChanged come from
    /// PersistenceBase; every setter below depends on those two notification methods.
    /// </summary>
    public class DataSetInputVariableRecord : PersistenceBase
    {
        /// <summary>
        /// Each field is the Storage target of one Column attribute below; the nullable ones back
        /// the columns whose DbType lacks NOT NULL.
        /// </summary>
        private int _dataSetInputVariableId;
        private int _dataSetOutputVariableId;
        private int _dataSetId;
        private int? _variableTypeId;
        private int _categoryId;
        private int? _projectId;
        private int? _medicationId;
        private int? _medicationGroupId;
        private int? _variableId;
        private int? _variableGroupId;
        private int? _systemVariableId;
        private string _displayName;
        private string _dataExportName;
        private int? _intervalId;
        private int? _outputIntervalId;
        private string _intervalName;
        private string _dataSetVariableAlias;
        private bool _isInCalculation;
        private bool? _isExportable;

        /// <summary>
        /// Every record returns the same ClassMetadata.Instance, so metadata is never per record.
        /// </summary>
        public ClassMetadata Metadata
        {
            get
            {
                return ClassMetadata.Instance;
            }
            // An assignment compiles but is discarded; the getter keeps returning the shared
            // instance.
            set
            {
            }
        }

        /// <summary>
        /// Returns the cached static _type instead of calling GetType() on each request.
        /// </summary>
        public override Type GetEntityType()
        {
            return _type;
        }

        /// <summary>
        /// Starting at DefaultRowVersion makes a freshly constructed record report IsInsert() as
        /// true until some other version is assigned.
        /// </summary>
        private Binary _rowVersion = DefaultRowVersion;
        [DebuggerStepThrough]
        public DataSetInputVariableRecord()
        {
        }

        /// <summary>
        /// Returns true if the entity is to be inserted - false if this entity already exists.
        /// </summary>
        /// <returns>
        /// True if the entity is to be inserted - false if it already exists.
        /// </returns>
        public bool IsInsert()
        {
            // Binary's == operator compares byte contents, not references, so a copy equal to
            // DefaultRowVersion also counts as new. For example, a record built with new returns
            // true, and so does one whose version was set to null; once RowVersion holds a
            // different timestamp, it returns false.
            return _rowVersion == null || _rowVersion == DefaultRowVersion;
        }

        /// <summary>
        /// Marks the entity to be inserted upon <see cref="PersistenceManager.PersistChanges"/>.
        /// </summary>
        public void MarkAsNew()
        {
            // Writes the field directly rather than going through the RowVersion property, so no
            // change notifications are raised and IsModified is not touched.
            _rowVersion = DefaultRowVersion;
        }

        /// <summary>
        /// Clears the modified flag of this entity.
        /// </summary>
        public void Reset()
        {
            // Only the modified flag is cleared; the row version stays as it is, so the IsInsert()
            // result does not change.
            this.IsModified = false;
        }


        /// <summary>
        /// Clones this instance.  <b>Note:</b> Use this cautiously as it does 
        /// NOT establish any parent-child relationships within this clone. This method 
        /// simply performs a memberwise clone of all properties of the current object instance.
        /// </summary>
        public DataSetInputVariableRecord Clone()
        {
            // The clone is shallow: it gets the same field values, including the same _rowVersion
            // reference, so it gives the same IsInsert() answer as the original.
            return (DataSetInputVariableRecord) MemberwiseClone();
        }

        /// <summary>
        /// Because Storage names the backing field, LINQ to SQL can fill the field directly when
        /// loading a row, skipping this setter and its notifications.
        /// </summary>
        [Column(Name = "DataSetInputVariableId", Storage = "_dataSetInputVariableId", DbType = "int NOT NULL", CanBeNull = false)]
        public int DataSetInputVariableId
        {
            get
            {
                return _dataSetInputVariableId;
            }
            set
            {
                // Assigning the value the field already holds does nothing, so no notifications
                // fire and no change is recorded.
                if ((_dataSetInputVariableId != value))
                {
                    // The order is fixed: notify before the store, write the field, then notify
                    // after, so listeners of the first call still see the old value.
                    this.OnPropertyChanging("DataSetInputVariableId");
                    this._dataSetInputVariableId = value;
                    this.OnPropertyChanged("DataSetInputVariableId");
                }
            }
        }

        [Column(Name = "DataSetOutputVariableId", Storage = "_dataSetOutputVariableId", DbType = "int NOT NULL", CanBeNull = false)]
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
                    this.OnPropertyChanging("DataSetOutputVariableId");
                    this._dataSetOutputVariableId = value;
                    this.OnPropertyChanged("DataSetOutputVariableId");
                }
            }
        }

        [Column(Name = "DataSetId", Storage = "_dataSetId", DbType = "int NOT NULL", CanBeNull = false)]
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
                    this.OnPropertyChanging("DataSetId");
                    this._dataSetId = value;
                    this.OnPropertyChanged("DataSetId");
                }
            }
        }

        [Column(Name = "VariableTypeId", Storage = "_variableTypeId", DbType = "int")]
        public int? VariableTypeId
        {
            get
            {
                return _variableTypeId;
            }
            set
            {
                // The comparison is lifted over Nullable<int>: setting null when the field is
                // already null does nothing, while going from 5 to null counts as a change and
                // raises both notifications.
                if ((_variableTypeId != value))
                {
                    this.OnPropertyChanging("VariableTypeId");
                    this._variableTypeId = value;
                    this.OnPropertyChanged("VariableTypeId");
                }
            }
        }

        [Column(Name = "CategoryId", Storage = "_categoryId", DbType = "int NOT NULL", CanBeNull = false)]
        public int CategoryId
        {
            get
            {
                return _categoryId;
            }
            set
            {
                if ((_categoryId != value))
                {
                    this.OnPropertyChanging("CategoryId");
                    this._categoryId = value;
                    this.OnPropertyChanged("CategoryId");
                }
            }
        }

        [Column(Name = "ProjectId", Storage = "_projectId", DbType = "int")]
        public int? ProjectId
        {
            get
            {
                return _projectId;
            }
            set
            {
                if ((_projectId != value))
                {
                    this.OnPropertyChanging("ProjectId");
                    this._projectId = value;
                    this.OnPropertyChanged("ProjectId");
                }
            }
        }

        [Column(Name = "MedicationId", Storage = "_medicationId", DbType = "int")]
        public int? MedicationId
        {
            get
            {
                return _medicationId;
            }
            set
            {
                if ((_medicationId != value))
                {
                    this.OnPropertyChanging("MedicationId");
                    this._medicationId = value;
                    this.OnPropertyChanged("MedicationId");
                }
            }
        }

        [Column(Name = "MedicationGroupId", Storage = "_medicationGroupId", DbType = "int")]
        public int? MedicationGroupId
        {
            get
            {
                return _medicationGroupId;
            }
            set
            {
                if ((_medicationGroupId != value))
                {
                    this.OnPropertyChanging("MedicationGroupId");
                    this._medicationGroupId = value;
                    this.OnPropertyChanged("MedicationGroupId");
                }
            }
        }

        [Column(Name = "VariableId", Storage = "_variableId", DbType = "int")]
        public int? VariableId
        {
            get
            {
                return _variableId;
            }
            set
            {
                if ((_variableId != value))
                {
                    this.OnPropertyChanging("VariableId");
                    this._variableId = value;
                    this.OnPropertyChanged("VariableId");
                }
            }
        }

        [Column(Name = "VariableGroupId", Storage = "_variableGroupId", DbType = "int")]
        public int? VariableGroupId
        {
            get
            {
                return _variableGroupId;
            }
            set
            {
                if ((_variableGroupId != value))
                {
                    this.OnPropertyChanging("VariableGroupId");
                    this._variableGroupId = value;
                    this.OnPropertyChanged("VariableGroupId");
                }
            }
        }

        [Column(Name = "SystemVariableId", Storage = "_systemVariableId", DbType = "int")]
        public int? SystemVariableId
        {
            get
            {
                return _systemVariableId;
            }
            set
            {
                if ((_systemVariableId != value))
                {
                    this.OnPropertyChanging("SystemVariableId");
                    this._systemVariableId = value;
                    this.OnPropertyChanged("SystemVariableId");
                }
            }
        }

        [Column(Name = "DisplayName", Storage = "_displayName", DbType = "varchar(120)")]
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                // The value returned by TrimAndNullOutEmptyString is what gets compared and
                // stored, so an input that it maps to the current value raises no notifications.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((_displayName != value))
                {
                    this.OnPropertyChanging("DisplayName");
                    this._displayName = value;
                    this.OnPropertyChanged("DisplayName");
                }
            }
        }

        [Column(Name = "DataExportName", Storage = "_dataExportName", DbType = "varchar(80)")]
        public string DataExportName
        {
            get
            {
                return _dataExportName;
            }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((_dataExportName != value))
                {
                    this.OnPropertyChanging("DataExportName");
                    this._dataExportName = value;
                    this.OnPropertyChanged("DataExportName");
                }
            }
        }

        [Column(Name = "IntervalId", Storage = "_intervalId", DbType = "int")]
        public int? IntervalId
        {
            get
            {
                return _intervalId;
            }
            set
            {
                if ((_intervalId != value))
                {
                    this.OnPropertyChanging("IntervalId");
                    this._intervalId = value;
                    this.OnPropertyChanged("IntervalId");
                }
            }
        }

        [Column(Name = "OutputIntervalId", Storage = "_outputIntervalId", DbType = "int")]
        public int? OutputIntervalId
        {
            get
            {
                return _outputIntervalId;
            }
            set
            {
                if ((_outputIntervalId != value))
                {
                    this.OnPropertyChanging("OutputIntervalId");
                    this._outputIntervalId = value;
                    this.OnPropertyChanged("OutputIntervalId");
                }
            }
        }

        [Column(Name = "IntervalName", Storage = "_intervalName", DbType = "varchar(80)")]
        public string IntervalName
        {
            get
            {
                return _intervalName;
            }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((_intervalName != value))
                {
                    this.OnPropertyChanging("IntervalName");
                    this._intervalName = value;
                    this.OnPropertyChanged("IntervalName");
                }
            }
        }

        [Column(Name = "DataSetVariableAlias", Storage = "_dataSetVariableAlias", DbType = "varchar(5)")]
        public string DataSetVariableAlias
        {
            get
            {
                return _dataSetVariableAlias;
            }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((_dataSetVariableAlias != value))
                {
                    this.OnPropertyChanging("DataSetVariableAlias");
                    this._dataSetVariableAlias = value;
                    this.OnPropertyChanged("DataSetVariableAlias");
                }
            }
        }

        [Column(Name = "IsInCalculation", Storage = "_isInCalculation", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool IsInCalculation
        {
            get
            {
                return _isInCalculation;
            }
            set
            {
                // A plain bool comparison, since the column is bit NOT NULL; it has no null state,
                // unlike IsExportable.
                if ((_isInCalculation != value))
                {
                    this.OnPropertyChanging("IsInCalculation");
                    this._isInCalculation = value;
                    this.OnPropertyChanged("IsInCalculation");
                }
            }
        }

        [Column(Name = "IsExportable", Storage = "_isExportable", DbType = "bit")]
        public bool? IsExportable
        {
            get
            {
                return _isExportable;
            }
            set
            {
                if ((_isExportable != value))
                {
                    this.OnPropertyChanging("IsExportable");
                    this._isExportable = value;
                    this.OnPropertyChanged("IsExportable");
                }
            }
        }

        /// <summary>
        /// Unlike MarkAsNew, assigning here raises change notifications. Binary's != compares
        /// contents, so assigning an equal copy of the current version is ignored.
        /// </summary>
        [Column(Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", CanBeNull = false)]
        public Binary RowVersion
        {
            get
            {
                return this._rowVersion;
            }
            set
            {
                if ((this._rowVersion != value))
                {
                    this.OnPropertyChanging("RowVersion");
                    this._rowVersion = value;
                    this.OnPropertyChanged("RowVersion");
                }
            }
        }

        /// <summary>
        /// Builds the business entity from this record's values. VariableTypeId must have a value,
        /// because Nullable&lt;T&gt;.Value throws InvalidOperationException when it is empty. An
        /// empty IsExportable is read as true, the entity's default.
        /// </summary>
        public DataSetInputVariable CreateDataSetInputVariable()
        {
            // The entity receives this record's _rowVersion through its constructor, so it carries
            // the same version and with it the same new-or-existing state. VariableType is looked
            // up from the integer id through VariableType.GetByInt.
            var dataSetInputVariable = new DataSetInputVariable(_rowVersion)
            {
                CategoryId = CategoryId,
                DataExportName = DataExportName,
                DataSetId = DataSetId,
                DataSetInputVariableId = DataSetInputVariableId,
                DataSetOutputVariableId = DataSetOutputVariableId,
                DataSetVariableAlias = DataSetVariableAlias,
                DisplayName = DisplayName,
                IntervalId = IntervalId,
                IntervalName = IntervalName,
                IsExportable = IsExportable ?? true,
                IsInCalculation = IsInCalculation,
                MedicationGroupId = MedicationGroupId,
                MedicationId = MedicationId,
                OutputIntervalId = OutputIntervalId,
                ProjectId = ProjectId,
                SystemVariableId = SystemVariableId,
                VariableId = VariableId,
                VariableGroupId = VariableGroupId,
                VariableType = VariableType.GetByInt(VariableTypeId.Value)
            };

            // Runs only after the object initializer has assigned every property, so it acts on
            // the fully populated entity before it is returned.
            dataSetInputVariable.Reset();
            return dataSetInputVariable;
        }

        /// <summary>
        /// Computed once per type and shared by every instance through GetEntityType.
        /// </summary>
        private static readonly Type _type = typeof (DataSetInputVariableRecord);

        /// <summary>
        /// A single shared instance describes each mapped property through one public
        /// PropertyMetadata field with the same name.
        /// </summary>
        public class ClassMetadata
        {
            /// <summary>
            /// The private constructor leaves _instance as the only ClassMetadata object.
            /// </summary>
            private ClassMetadata()
            {
            }

            /// <summary>
            /// Gets the singleton instance of the object.
            /// </summary>
            /// <value>The instance.</value>
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            /// <summary>
            /// The arguments follow the Column attributes: the second is true for exactly the
            /// properties whose DbType says NOT NULL, and the third is the varchar length for
            /// strings and null for everything else.
            /// </summary>
            public PropertyMetadata DataSetInputVariableId = new PropertyMetadata("DataSetInputVariableId", true, null, typeof(int), false);

            public PropertyMetadata DataSetOutputVariableId = new PropertyMetadata("DataSetOutputVariableId", true, null, typeof(int), false);

            public PropertyMetadata DataSetId = new PropertyMetadata("DataSetId", true, null, typeof(int), false);

            /// <summary>
            /// Nullable int columns are still described with typeof(int); nullability shows only in
            /// the second argument, false here.
            /// </summary>
            public PropertyMetadata VariableTypeId = new PropertyMetadata("VariableTypeId", false, null, typeof(int), false);

            public PropertyMetadata CategoryId = new PropertyMetadata("CategoryId", true, null, typeof(int), false);

            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", false, null, typeof(int), false);

            public PropertyMetadata MedicationId = new PropertyMetadata("MedicationId", false, null, typeof(int), false);

            public PropertyMetadata MedicationGroupId = new PropertyMetadata("MedicationGroupId", false, null, typeof(int), false);

            public PropertyMetadata VariableId = new PropertyMetadata("VariableId", false, null, typeof(int), false);

            public PropertyMetadata VariableGroupId = new PropertyMetadata("VariableGroupId", false, null, typeof(int), false);

            public PropertyMetadata SystemVariableId = new PropertyMetadata("SystemVariableId", false, null, typeof(int), false);

            /// <summary>
            /// 120 matches DisplayName's varchar(120) column; DataExportName and IntervalName use
            /// 80, and DataSetVariableAlias uses 5.
            /// </summary>
            public PropertyMetadata DisplayName = new PropertyMetadata("DisplayName", false, 120, typeof(string), false);

            public PropertyMetadata DataExportName = new PropertyMetadata("DataExportName", false, 80, typeof(string), false);

            public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", false, null, typeof(int), false);

            public PropertyMetadata OutputIntervalId = new PropertyMetadata("OutputIntervalId", false, null, typeof(int), false);

            public PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", false, 80, typeof(string), false);

            public PropertyMetadata DataSetVariableAlias = new PropertyMetadata("DataSetVariableAlias", false, 5, typeof(string), false);

            public PropertyMetadata IsInCalculation = new PropertyMetadata("IsInCalculation", true, null, typeof(bool), false);

            public PropertyMetadata IsExportable = new PropertyMetadata("IsExportable", false, null, typeof(bool), false);

            /// <summary>
            /// RowVersion is the only entry typed as Binary, matching its timestamp column.
            /// </summary>
            public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Binary), false);

            /// <summary>
            /// A static readonly initializer builds the instance once per application domain. The
            /// PropertyMetadata fields are public and not readonly, so reassigning one through
            /// Instance changes it for every caller.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();
        }
    }
}
