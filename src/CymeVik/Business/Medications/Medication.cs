/*
 * A LINQ to SQL entity mapped to the dbo.Medication table, holding one medication's names, unit of
 * measure, description and audit fields. Every mapped setter raises the change events only when
 * the value differs, and the string setters normalize their input first, so assigning an equal
 * value does nothing. A nested singleton ClassMetadata describes each mapped column by name, a
 * flag, a length and a type. IsInsert tells new entities from stored ones by their id, Reset
 * clears the modified flag and Clone makes a shallow copy.
 */
using System;
using System.Data.Linq.Mapping;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Core;

namespace CymeVik.Business.Medications
{
    [Table(Name="dbo.Medication")]
    public class Medication : PersistenceBase
    {
        [System.Diagnostics.DebuggerStepThrough]
        public Medication()
        {
        }

        #region Properties

        private int _medicationId;
        /// <summary>
        /// The identity primary key: IsDbGenerated tells LINQ to SQL that the database assigns the
        /// value on insert, so a new entity's id only becomes a stored row's id after saving.
        /// </summary>
        [Column(Name = "MedicationId", 
                Storage = "_medicationId", 
                DbType = "int NOT NULL IDENTITY", 
                IsPrimaryKey = true, 
                IsDbGenerated = true, CanBeNull=false)]
        public int MedicationId
        {
            get { return _medicationId; }
            set
            {
                // Events fire only on a real change: OnPropertyChanging before the field is
                // written and OnPropertyChanged after, each passed the property's name.
                if (_medicationId != value)
                {
                    OnPropertyChanging("MedicationId");
                    _medicationId = value;
                    OnPropertyChanged("MedicationId");
                }
            }
        }

    #endregion
    #region Fields
        private int _customerId;
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_customerId", DbType="int NOT NULL", CanBeNull=false)]
        public int CustomerId
        {
            get
            {
                return this._customerId;
            }
            set
            {
                if ((this._customerId != value))
                {
                    this.OnPropertyChanging("CustomerId");
                    this._customerId = value;
                    this.OnPropertyChanged("CustomerId");
                }
            }
        }
        
        private string _tradeName;
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_tradeName", DbType="varchar(120) NOT NULL", CanBeNull=false)]
        public string TradeName
        {
            get
            {
                return this._tradeName;
            }
            set
            {
                // The value is normalized by StringUtils before the comparison, so the change
                // check and the stored field both use the normalized form; input that normalizes
                // to the current value raises no events.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._tradeName != value))
                {
                    this.OnPropertyChanging("TradeName");
                    this._tradeName = value;
                    this.OnPropertyChanged("TradeName");
                }
            }
        }

        private string _genericName;
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_genericName", DbType="varchar(120) NOT NULL", CanBeNull=false)]
        public string GenericName
        {
            get
            {
                return this._genericName;
            }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._genericName != value))
                {
                    this.OnPropertyChanging("GenericName");
                    this._genericName = value;
                    this.OnPropertyChanged("GenericName");
                }
            }
        }

        private string _dataExportName;
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_dataExportName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
        public string DataExportName
        {
            get
            {
                return this._dataExportName;
            }
            set
            {
                // The limit here is 80 characters, while TradeName and GenericName allow 120; the
                // ClassMetadata entry carries the same length and has to change along with this
                // attribute.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._dataExportName != value))
                {
                    this.OnPropertyChanging("DataExportName");
                    this._dataExportName = value;
                    this.OnPropertyChanged("DataExportName");
                }
            }
        }
        
        private string _unitOfMeasure;
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="UnitOfMeasure", Storage = "_unitOfMeasure", DbType="varchar(20) NOT NULL", CanBeNull=false)]
        public string UnitOfMeasure
        {
            get
            {
                return this._unitOfMeasure;
            }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._unitOfMeasure != value))
                {
                    this.OnPropertyChanging("UnitOfMeasure");
                    this._unitOfMeasure = value;
                    this.OnPropertyChanged("UnitOfMeasure");
                }
            }
        }

        private string _description;
        /// <summary>
        /// The only optional column, with neither NOT NULL nor CanBeNull=false, which matches the
        /// false flag in its ClassMetadata entry.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_description", DbType="varchar(500)")]
        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._description != value))
                {
                    this.OnPropertyChanging("Description");
                    this._description = value;
                    this.OnPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Each new instance gets a fresh Guid at construction; LINQ to SQL writes the mapped field
        /// through Storage when loading, so stored rows keep their own Guid.
        /// </summary>
        private System.Guid _globalId = System.Guid.NewGuid();
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_globalId", DbType="uniqueidentifier NOT NULL", CanBeNull=false)]
        public System.Guid GlobalId
        {
            get
            {
                return this._globalId;
            }
            set
            {
                if ((this._globalId != value))
                {
                    this.OnPropertyChanging("GlobalId");
                    this._globalId = value;
                    this.OnPropertyChanged("GlobalId");
                }
            }
        }


        /// <summary>
        /// Nothing in this class sets LastUpdateUserId or LastUpdateDate; they keep their defaults
        /// of 0 and DateTime.MinValue until some caller assigns them.
        /// </summary>
        private int _lastUpdateUserId;
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="LastUpdateUserId", Storage="_lastUpdateUserId", DbType="int NOT NULL", CanBeNull=false)]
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

        private System.DateTime _lastUpdateDate;
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_lastUpdateDate", DbType="datetime NOT NULL", CanBeNull=false)]
        public System.DateTime LastUpdateDate
        {
            get
            {
                return this._lastUpdateDate;
            }
            set
            {
                if ((this._lastUpdateDate != value))
                {
                    this.OnPropertyChanging("LastUpdateDate");
                    this._lastUpdateDate = value;
                    this.OnPropertyChanged("LastUpdateDate");
                }
            }
        }

#endregion
        #region Methods
        public bool IsInsert()
        {
            // Whether the entity is new is decided by the id alone: the result is false only when
            // EntityIdManager accepts MedicationId as the id of a persisted entity.
            return !EntityIdManager.IsIdForPersistedEntity(MedicationId);
        }

        /// <summary>
        /// A singleton holding one PropertyMetadata per mapped column; because of the private
        /// constructor and static instance, every Medication shares the same object. In each entry
        /// the second argument is true exactly where the column is NOT NULL, and the third is the
        /// varchar length for strings and null otherwise, e.g. TradeName gives (true, 120) for
        /// varchar(120) NOT NULL.
        /// </summary>
        public class ClassMetadata
        {
            private ClassMetadata() { }
            private static readonly ClassMetadata _instance = new ClassMetadata();
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            public PropertyMetadata MedicationId = new PropertyMetadata("MedicationId", true, null, typeof(int), false);
            public PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int), false);
            public PropertyMetadata TradeName = new PropertyMetadata("TradeName", true, 120, typeof(string), false);
            public PropertyMetadata GenericName = new PropertyMetadata("GenericName", true, 120, typeof(string), false);
            public PropertyMetadata DataExportName = new PropertyMetadata("DataExportName", true, 80, typeof(string), false);
            public PropertyMetadata UnitOfMeasure = new PropertyMetadata("UnitOfMeasure", true, 20, typeof(string), false);
            public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string), false);
            public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid), false);
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
        }

        public ClassMetadata Metadata
        {
            // Returns the shared singleton, not a copy per entity.
            get { return ClassMetadata.Instance; }
        }

        /// <summary>
        /// Returns the type of the entity (Medication).
        /// </summary>
        readonly static Type _type = typeof(Medication);
        /// <summary>
        /// The type is cached once in a static field, so each call returns the same Type.
        /// </summary>
        public override Type GetEntityType()
        {
            return _type;
        }

        public void Reset()
        {
            // Only clears the modified flag; property values are not reverted.
            IsModified = false;
        }

        public Medication Clone()
        {
            // MemberwiseClone makes a shallow copy of every field, base fields included, so the
            // clone keeps the same MedicationId and GlobalId and still stands for the same row.
            return (Medication)MemberwiseClone();
        }
        #endregion
    }
}
