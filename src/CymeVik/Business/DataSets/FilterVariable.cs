/*
 * Maps one row of dbo.FilterVariable to an object the same way Filter does. LINQ to SQL fills the
 * private Storage fields directly on load, while code that assigns properties goes through
 * setters. Those setters call OnPropertyChanging and OnPropertyChanged only when the value
 * actually changes. Each row carries a required FilterId, CategoryId and a five-character
 * DataSetVariableAlias, plus seven optional int ids that the setters treat independently, with no
 * check on which of them are set. A shared ClassMetadata singleton mirrors the columns, and unlike
 * Filter this class generates no Guid.
 */
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace CymeVik.Business.DataSets
{
    [Table(Name = "dbo.FilterVariable")]
    public class FilterVariable : PersistenceBase
    {
        /// <summary>
        /// Fixed to this class, so GetEntityType ignores the runtime type of a derived instance
        /// that does not override it.
        /// </summary>
        private static readonly Type _type = typeof(DataSets.FilterVariable);

        #region Metadata
        /// <summary>
        /// The same singleton is returned for every FilterVariable, so metadata is shared across
        /// rows.
        /// </summary>
        public FilterVariable.ClassMetadata Metadata
        {
            get { return FilterVariable.ClassMetadata.Instance; }
        }

        public class ClassMetadata
        {
            /// <summary>
            /// The second argument is true for the six NOT NULL columns and false for the seven
            /// nullable ints. The third is 5 only for DataSetVariableAlias, matching varchar(5),
            /// and null elsewhere. These literals must be edited by hand when a column changes.
            /// </summary>
            public PropertyMetadata FilterVariableId = new PropertyMetadata("FilterVariableId", true, null, typeof(int), false);
            public PropertyMetadata FilterId = new PropertyMetadata("FilterId", true, null, typeof(int), false);
            public PropertyMetadata CategoryId = new PropertyMetadata("CategoryId", true, null, typeof(int), false);
            public PropertyMetadata DataSetVariableAlias = new PropertyMetadata("DataSetVariableAlias", true, 5, typeof(string), false);
            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", false, null, typeof(int), false);
            public PropertyMetadata MedicationId = new PropertyMetadata("MedicationId", false, null, typeof(int), false);
            public PropertyMetadata MedicationGroupId = new PropertyMetadata("MedicationGroupId", false, null, typeof(int), false);
            public PropertyMetadata VariableId = new PropertyMetadata("VariableId", false, null, typeof(int), false);
            public PropertyMetadata SystemVariableId = new PropertyMetadata("SystemVariableId", false, null, typeof(int), false);
            public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", false, null, typeof(int), false);
            public PropertyMetadata OutputIntervalId = new PropertyMetadata("OutputIntervalId", false, null, typeof(int), false);
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(System.DateTime), false);

            /// <summary>
            /// A private constructor plus the static field means Instance always hands back the one
            /// object built here.
            /// </summary>
            private ClassMetadata() { }
            private static readonly ClassMetadata _instance = new ClassMetadata();
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }
        }
        #endregion

        /// <summary>
        /// Each field name appears as a Storage string in its Column attribute, so renaming a field
        /// requires changing that string too.
        /// </summary>
        private int _filterVariableId;
        private int _filterId;
        private int _categoryId;
        private string _dataSetVariableAlias;
        /// <summary>
        /// These seven fields back columns without NOT NULL and start as null in a new object. The
        /// setters accept any mix of null and non-null values among them.
        /// </summary>
        private int? _projectId;
        private int? _medicationId;
        private int? _medicationGroupId;
        private int? _variableId;
        private int? _systemVariableId;
        private int? _intervalId;
        private int? _outputIntervalId;
        private int _lastUpdateUserId;
        private System.DateTime _lastUpdateDate;

        /// <summary>
        /// No field initializers exist in this class, so a new object starts with 0 for the int
        /// ids, null for the alias and the optional ids, and DateTime.MinValue for LastUpdateDate.
        /// </summary>
        [DebuggerStepThrough()]
        public FilterVariable()
        {
        }

        /// <summary>
        /// Only clears IsModified; stored values are untouched.
        /// </summary>
        public void Reset()
        {
            this.IsModified = false;
        }

        /// <summary>
        /// Gives a shallow copy with the same FilterVariableId. Every field declared here is a
        /// value type or a string, so the copy shares no mutable object from this class, and no
        /// notifications are raised.
        /// </summary>
        public FilterVariable Clone()
        {
            return this.MemberwiseClone() as FilterVariable;
        }

        public override Type GetEntityType()
        {
            return _type;
        }

        /// <summary>
        /// The database assigns this identity on insert and LINQ to SQL reads it back, so it stays
        /// 0 until the row is saved.
        /// </summary>
        [Column(Name = "FilterVariableId", Storage = "_filterVariableId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int FilterVariableId
        {
            get
            {
                return this._filterVariableId;
            }
            set
            {
                if ((this._filterVariableId != value))
                {
                    this.OnPropertyChanging("FilterVariableId");
                    this._filterVariableId = value;
                    this.OnPropertyChanged("FilterVariableId");
                }
            }
        }

        [Column(Name = "FilterId", Storage = "_filterId", DbType = "int NOT NULL", CanBeNull = false)]
        public int FilterId
        {
            get
            {
                return this._filterId;
            }
            set
            {
                // Changing FilterId from 12 to 15 calls OnPropertyChanging while the field still
                // holds 12, stores 15, then calls OnPropertyChanged. Setting 15 again does
                // nothing.
                if ((this._filterId != value))
                {
                    this.OnPropertyChanging("FilterId");
                    this._filterId = value;
                    this.OnPropertyChanged("FilterId");
                }
            }
        }

        [Column(Name = "CategoryId", Storage = "_categoryId", DbType = "int NOT NULL", CanBeNull = false)]
        public int CategoryId
        {
            get
            {
                return this._categoryId;
            }
            set
            {
                if ((this._categoryId != value))
                {
                    this.OnPropertyChanging("CategoryId");
                    this._categoryId = value;
                    this.OnPropertyChanged("CategoryId");
                }
            }
        }

        [Column(Name = "DataSetVariableAlias", Storage = "_dataSetVariableAlias", DbType = "varchar(5) NOT NULL", CanBeNull = false)]
        public string DataSetVariableAlias
        {
            get
            {
                return this._dataSetVariableAlias;
            }
            set
            {
                // The alias is normalized by StringUtils before the comparison and the assignment.
                // No length check happens here; the varchar(5) limit appears only in the attribute
                // and the metadata.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._dataSetVariableAlias != value))
                {
                    this.OnPropertyChanging("DataSetVariableAlias");
                    this._dataSetVariableAlias = value;
                    this.OnPropertyChanged("DataSetVariableAlias");
                }
            }
        }

        [Column(Name = "ProjectId", Storage = "_projectId", DbType = "int")]
        public int? ProjectId
        {
            get
            {
                return this._projectId;
            }
            set
            {
                // Lifted comparison on int?: null to null raises nothing, null to 7 raises both
                // calls, and 7 to 7 raises nothing.
                if ((this._projectId != value))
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
                return this._medicationId;
            }
            set
            {
                if ((this._medicationId != value))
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
                return this._medicationGroupId;
            }
            set
            {
                if ((this._medicationGroupId != value))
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
                return this._variableId;
            }
            set
            {
                // Each optional id is compared and notified on its own. Setting VariableId neither
                // checks nor clears SystemVariableId, MedicationId or the other optional ids.
                if ((this._variableId != value))
                {
                    this.OnPropertyChanging("VariableId");
                    this._variableId = value;
                    this.OnPropertyChanged("VariableId");
                }
            }
        }

        [Column(Name = "SystemVariableId", Storage = "_systemVariableId", DbType = "int")]
        public int? SystemVariableId
        {
            get
            {
                return this._systemVariableId;
            }
            set
            {
                if ((this._systemVariableId != value))
                {
                    this.OnPropertyChanging("SystemVariableId");
                    this._systemVariableId = value;
                    this.OnPropertyChanged("SystemVariableId");
                }
            }
        }

        [Column(Name = "IntervalId", Storage = "_intervalId", DbType = "int")]
        public int? IntervalId
        {
            get
            {
                return this._intervalId;
            }
            set
            {
                if ((this._intervalId != value))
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
                return this._outputIntervalId;
            }
            set
            {
                // Same lifted int? comparison as ProjectId, so clearing a set value to null counts
                // as a change.
                if ((this._outputIntervalId != value))
                {
                    this.OnPropertyChanging("OutputIntervalId");
                    this._outputIntervalId = value;
                    this.OnPropertyChanged("OutputIntervalId");
                }
            }
        }

        [Column(Name = "LastUpdateUserId", Storage = "_lastUpdateUserId", DbType = "int NOT NULL", CanBeNull = false)]
        public int LastUpdateUserId
        {
            get
            {
                return this._lastUpdateUserId;
            }
            set
            {
                if ((this._lastUpdateUserId != value))
                {
                    this.OnPropertyChanging("LastUpdateUserId");
                    this._lastUpdateUserId = value;
                    this.OnPropertyChanged("LastUpdateUserId");
                }
            }
        }

        [Column(Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false)]
        public System.DateTime LastUpdateDate
        {
            get
            {
                return this._lastUpdateDate;
            }
            set
            {
                // DateTime != compares ticks only, so a value differing only in Kind is treated as
                // unchanged and raises no notifications.
                if ((this._lastUpdateDate != value))
                {
                    this.OnPropertyChanging("LastUpdateDate");
                    this._lastUpdateDate = value;
                    this.OnPropertyChanged("LastUpdateDate");
                }
            }
        }
    }
}
