/*
 * Holds one data set input variable row as LINQ to SQL maps it, and turns it into a
 * DataSetInputVariable entity. Each mapped property writes its backing field only when the new
 * value differs, calling OnPropertyChanging before the write and OnPropertyChanged after it.
 * String columns pass through StringUtils.TrimAndNullOutEmptyString before that comparison. The
 * database-generated row version decides the record's state: null means it has not been saved, so
 * IsInsert reports true, and MarkAsNew forces that state again. CreateDataSetInputVariable hands
 * the same row version to the entity it builds, and ClassMetadata describes every column, the row
 * version included.
 */
using System;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Interfaces;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.DataSets
{
    public class DataSetInputVariableRecord : PersistenceBase
    {
        #region Create Method
        /// <summary>
        /// Builds the domain entity by copying each column across. Nullable ids such as ProjectId
        /// and MedicationId pass through as they are, so the entity sees null wherever the row
        /// holds null.
        /// </summary>
        public DataSetInputVariable CreateDataSetInputVariable()
        {
            // The row version goes in through the constructor, so the entity starts with the same
            // concurrency stamp this row was read with; a null stamp here is the unsaved state
            // that IsInsert checks for.
            DataSetInputVariable entity = new DataSetInputVariable(_rowVersion);

            entity.CategoryId = this.CategoryId;
            entity.DataExportName = this.DataExportName;
            entity.DataSetId = this.DataSetId;
            entity.DataSetInputVariableId = this.DataSetInputVariableId;
            entity.DataSetOutputVariableId = this.DataSetOutputVariableId;
            entity.DataSetVariableAlias = this.DataSetVariableAlias;
            entity.DisplayName = this.DisplayName;
            entity.IntervalId = this.IntervalId;
            entity.IntervalName = this.IntervalName;
            // IsExportable is nullable in the row, but the entity takes a plain bool, so a null
            // value keeps the entity's default of true.
            entity.IsExportable = this.IsExportable ?? true;
            entity.IsInCalculation = this.IsInCalculation;
            entity.MedicationGroupId = this.MedicationGroupId;
            entity.MedicationId = this.MedicationId;
            entity.OutputIntervalId = this.OutputIntervalId;
            entity.ProjectId = this.ProjectId;
            entity.SystemVariableId = this.SystemVariableId;
            entity.VariableId = this.VariableId;
            entity.VariableGroupId = this.VariableGroupId;
            // VariableTypeId must hold a value before this method is called, because reading
            // .Value on a null int? throws InvalidOperationException. With a value present,
            // GetByInt turns the stored integer into the VariableType that the entity holds.
            entity.VariableType = CymeVik.Common.Core.Enums.VariableType.GetByInt(VariableTypeId.Value);
            // Reset is the last step, after every assignment above, so the entity leaves this
            // method in whatever state Reset sets, not in the state the copying left it in.
            entity.Reset();

            return entity;
        }
        #endregion

        #region Metadata
        /// <summary>
        /// Every record returns the same ClassMetadata instance, so the column descriptions are
        /// built only once.
        /// </summary>
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
            set { }
        }

        /// <summary>
        /// The private constructor makes _instance the only ClassMetadata ever created. Each entry
        /// gives a column name, a flag that is true on exactly the columns mapped NOT NULL below, a
        /// maximum length equal to the varchar size for string columns and null otherwise, and the
        /// CLR type.
        /// </summary>
        public class ClassMetadata
        {
            ClassMetadata() { }
            public static ClassMetadata Instance { get { return _instance; } }
            static readonly ClassMetadata _instance = new ClassMetadata();

            public PropertyMetadata DataSetInputVariableId = new PropertyMetadata("DataSetInputVariableId", true, null, typeof(Int32));
            public PropertyMetadata DataSetOutputVariableId = new PropertyMetadata("DataSetOutputVariableId", true, null, typeof(Int32));
            public PropertyMetadata DataSetId = new PropertyMetadata("DataSetId", true, null, typeof(Int32));
            public PropertyMetadata VariableTypeId = new PropertyMetadata("VariableTypeId", false, null, typeof(Int32));
            public PropertyMetadata CategoryId = new PropertyMetadata("CategoryId", true, null, typeof(Int32));
            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", false, null, typeof(Int32));
            public PropertyMetadata MedicationId = new PropertyMetadata("MedicationId", false, null, typeof(Int32));
            public PropertyMetadata MedicationGroupId = new PropertyMetadata("MedicationGroupId", false, null, typeof(Int32));
            public PropertyMetadata VariableId = new PropertyMetadata("VariableId", false, null, typeof(Int32));
            public PropertyMetadata VariableGroupId = new PropertyMetadata("VariableGroupId", false, null, typeof(Int32));
            public PropertyMetadata SystemVariableId = new PropertyMetadata("SystemVariableId", false, null, typeof(Int32));
            /// <summary>
            /// 120 is the same length as DisplayName's varchar(120) mapping; the DisplayName setter
            /// does not check it.
            /// </summary>
            public PropertyMetadata DisplayName = new PropertyMetadata("DisplayName", false, 120, typeof(String));
            public PropertyMetadata DataExportName = new PropertyMetadata("DataExportName", false, 80, typeof(String));
            public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", false, null, typeof(Int32));
            public PropertyMetadata OutputIntervalId = new PropertyMetadata("OutputIntervalId", false, null, typeof(Int32));
            public PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", false, 80, typeof(String));
            /// <summary>
            /// At 5 characters, the alias is the narrowest string column in the row.
            /// </summary>
            public PropertyMetadata DataSetVariableAlias = new PropertyMetadata("DataSetVariableAlias", false, 5, typeof(String));
            public PropertyMetadata IsInCalculation = new PropertyMetadata("IsInCalculation", true, null, typeof(Boolean));
            public PropertyMetadata IsExportable = new PropertyMetadata("IsExportable", false, null, typeof(Boolean));
            /// <summary>
            /// The type is listed as Byte[], but the field holds a System.Data.Linq.Binary, which
            /// wraps a byte array.
            /// </summary>
            public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Byte[]));
        }
        #endregion

        #region Table Columns

        /// <summary>
        /// NOT NULL columns use plain value types and columns that allow null use nullable ones, so
        /// a database null reads as null and not as 0 or false.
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
        /// Storage names the backing field, so when LINQ to SQL loads a row it fills
        /// _dataSetInputVariableId directly and does not run the setter or its notifications.
        /// </summary>
        [Column(Name = "DataSetInputVariableId", Storage = "_dataSetInputVariableId", DbType = "int NOT NULL", CanBeNull = false)]
        public int DataSetInputVariableId
        {
            get { return _dataSetInputVariableId; }
            set
            {
                // The equality guard stops a same-value assignment from raising OnPropertyChanging
                // and OnPropertyChanged; every setter in this class follows the same pattern.
                if (_dataSetInputVariableId != value)
                {
                    OnPropertyChanging("DataSetInputVariableId");
                    _dataSetInputVariableId = value;
                    OnPropertyChanged("DataSetInputVariableId");
                }
            }
        }

        [Column(Name = "DataSetOutputVariableId", Storage = "_dataSetOutputVariableId", DbType = "int NOT NULL", CanBeNull = false)]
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

        /// <summary>
        /// The column is nullable, but CreateDataSetInputVariable needs a value here.
        /// </summary>
        [Column(Name = "VariableTypeId", Storage = "_variableTypeId", DbType = "int")]
        public Int32? VariableTypeId
        {
            get { return _variableTypeId; }
            set
            {
                // The lifted != is true between null and a number and false between two nulls. So
                // a change from 5 to null, or from null to 5, raises the notifications, while null
                // to null raises none.
                if (_variableTypeId != value)
                {
                    OnPropertyChanging("VariableTypeId");
                    _variableTypeId = value;
                    OnPropertyChanged("VariableTypeId");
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
        public Int32? ProjectId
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
        public Int32? MedicationId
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
        public Int32? MedicationGroupId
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
        public Int32? VariableId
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

        [Column(Name = "VariableGroupId", Storage = "_variableGroupId", DbType = "int")]
        public Int32? VariableGroupId
        {
            get { return _variableGroupId; }
            set
            {
                if (_variableGroupId != value)
                {
                    OnPropertyChanging("VariableGroupId");
                    _variableGroupId = value;
                    OnPropertyChanged("VariableGroupId");
                }
            }
        }

        [Column(Name = "SystemVariableId", Storage = "_systemVariableId", DbType = "int")]
        public Int32? SystemVariableId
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

        [Column(Name = "DisplayName", Storage = "_displayName", DbType = "varchar(120)")]
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                // The incoming value is normalized first, and only the normalized result is
                // compared and stored, so two inputs that normalize to the same text count as no
                // change.
                value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);

                if (_displayName != value)
                {
                    OnPropertyChanging("DisplayName");
                    _displayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        [Column(Name = "DataExportName", Storage = "_dataExportName", DbType = "varchar(80)")]
        public string DataExportName
        {
            get { return _dataExportName; }
            set
            {
                value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);

                if (_dataExportName != value)
                {
                    OnPropertyChanging("DataExportName");
                    _dataExportName = value;
                    OnPropertyChanged("DataExportName");
                }
            }
        }

        [Column(Name = "IntervalId", Storage = "_intervalId", DbType = "int")]
        public Int32? IntervalId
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
        public Int32? OutputIntervalId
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

        [Column(Name = "IntervalName", Storage = "_intervalName", DbType = "varchar(80)")]
        public string IntervalName
        {
            get { return _intervalName; }
            set
            {
                value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);

                if (_intervalName != value)
                {
                    OnPropertyChanging("IntervalName");
                    _intervalName = value;
                    OnPropertyChanged("IntervalName");
                }
            }
        }

        [Column(Name = "DataSetVariableAlias", Storage = "_dataSetVariableAlias", DbType = "varchar(5)")]
        public string DataSetVariableAlias
        {
            get { return _dataSetVariableAlias; }
            set
            {
                // The setter checks no length, even though the column is varchar(5).
                value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);

                if (_dataSetVariableAlias != value)
                {
                    OnPropertyChanging("DataSetVariableAlias");
                    _dataSetVariableAlias = value;
                    OnPropertyChanged("DataSetVariableAlias");
                }
            }
        }

        /// <summary>
        /// Declared NOT NULL, so unlike IsExportable this flag always holds true or false on the
        /// record.
        /// </summary>
        [Column(Name = "IsInCalculation", Storage = "_isInCalculation", DbType = "tinyint NOT NULL", CanBeNull = false)]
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

        /// <summary>
        /// The only nullable flag column; bool? lets a database null stay null on the record.
        /// </summary>
        [Column(Name = "IsExportable", Storage = "_isExportable", DbType = "tinyint")]
        public bool? IsExportable
        {
            get { return _isExportable; }
            set
            {
                if (_isExportable != value)
                {
                    OnPropertyChanging("IsExportable");
                    _isExportable = value;
                    OnPropertyChanged("IsExportable");
                }
            }
        }

        /// <summary>
        /// The mapping sits on the private field because LINQ to SQL can map fields directly.
        /// IsVersion adds this timestamp to the update check, so an update fails with a change
        /// conflict if the row was changed after it was read. IsDbGenerated makes LINQ to SQL read
        /// the new value back after each insert and update.
        /// </summary>
        [Column(Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false)]
        private System.Data.Linq.Binary _rowVersion;

        #endregion

        /// <summary>
        /// Cached in a static field; GetEntityType returns this record type, not the
        /// DataSetInputVariable entity type.
        /// </summary>
        private static readonly System.Type _type = typeof(DataSetInputVariableRecord);
        public override Type GetEntityType()
        {
            return _type;
        }

        #region Constructor
        [System.Diagnostics.DebuggerStepThrough]
        public DataSetInputVariableRecord() { }
        #endregion // Constructor

        #region INotifyPropertyChanging

        private void UpdateChildrensPrimaryKey()
        {
        }

        #endregion // INotifyPropertyChanging

        #region IPersistence

        /// <summary>
        /// A row loaded from the database always has a timestamp because the column is NOT NULL.
        /// Null here means the record was built in code or cleared by MarkAsNew, so it must be
        /// inserted rather than updated.
        /// </summary>
        public bool IsInsert()
        {
            return (_rowVersion == null);
        }

        /// <summary>
        /// Only the stamp is cleared; every column value, DataSetInputVariableId included, stays as
        /// it was.
        /// </summary>
        public void MarkAsNew()
        {
            _rowVersion = null;
        }
        #endregion // IPersistence

        #region IResettable Members

        /// <summary>
        /// Clears the inherited IsModified flag without touching any column value.
        /// </summary>
        public void Reset()
        {
            this.IsModified = false;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone makes a shallow copy, inherited PersistenceBase fields included. Value
        /// fields are duplicated, while reference fields such as the strings and _rowVersion point
        /// at the same objects. The clone keeps the original's row version, so IsInsert gives the
        /// same answer for both.
        /// </summary>
        public DataSetInputVariableRecord Clone()
        {
            DataSetInputVariableRecord record = (DataSetInputVariableRecord)MemberwiseClone();
            return record;
        }

        #endregion
    }
}
