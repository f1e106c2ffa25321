/*
 * A LINQ to SQL entity mapped to dbo.MedicationClass, a named medication class per customer with a
 * description and audit fields, structured like Medication. Each setter raises the change events
 * only on a real change, the string setters normalize input before comparing, and a shared
 * ClassMetadata singleton mirrors each mapped column. IsInsert judges newness from the identity
 * id, Reset clears the modified flag and Clone copies the object shallowly.
 */
using System;
using System.Data.Linq.Mapping;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Core;

namespace CymeVik.Business.Medications
{
    [Table(Name="dbo.MedicationClass")]
    public class MedicationClass : PersistenceBase
    {
        [System.Diagnostics.DebuggerStepThrough]
        public MedicationClass()
        {
        }

        #region Properties

        private int _medicationClassId;
        /// <summary>
        /// The identity primary key, generated by the database on insert; IsInsert below relies on
        /// it to tell a new class from a stored one.
        /// </summary>
        [Column(Name = "MedicationClassId", 
                Storage = "_medicationClassId", 
                DbType = "int NOT NULL IDENTITY", 
                IsPrimaryKey = true, 
                IsDbGenerated = true, CanBeNull=false)]
        public int MedicationClassId
        {
            get { return _medicationClassId; }
            set
            {
                // Guarded set: no events fire when the value is unchanged; otherwise
                // OnPropertyChanging runs before the write and OnPropertyChanged after.
                if (_medicationClassId != value)
                {
                    OnPropertyChanging("MedicationClassId");
                    _medicationClassId = value;
                    OnPropertyChanged("MedicationClassId");
                }
            }
        }

    #endregion
    #region Fields
        private int _customerId;
        /// <summary>
        /// Unlike in Medication, the column name is given explicitly; the mapping targets the same
        /// CustomerId column either way, since LINQ to SQL defaults to the member name.
        /// </summary>
        [Column(Name = "CustomerId", Storage="_customerId", DbType="int NOT NULL", CanBeNull=false)]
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
        
        private string _medicationClassName;
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_medicationClassName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
        public string MedicationClassName
        {
            get
            {
                return this._medicationClassName;
            }
            set
            {
                // Normalized by StringUtils before the comparison, so an assignment that
                // normalizes to the current name raises no events and leaves the field as it is.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._medicationClassName != value))
                {
                    this.OnPropertyChanging("MedicationClassName");
                    this._medicationClassName = value;
                    this.OnPropertyChanged("MedicationClassName");
                }
            }
        }

        private string _description;
        /// <summary>
        /// The only optional column, which is why its ClassMetadata entry has false as the second
        /// argument while every other entry has true.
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
        /// A fresh Guid for each constructed instance; rows read by LINQ to SQL overwrite it
        /// through the Storage field.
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

        /// <summary>
        /// Nothing in this class sets the audit fields; they keep their defaults of 0 and
        /// DateTime.MinValue until some caller assigns them.
        /// </summary>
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
            // True unless EntityIdManager accepts MedicationClassId as a persisted entity's id;
            // the answer depends only on the id, not on IsModified.
            return !EntityIdManager.IsIdForPersistedEntity(MedicationClassId);
        }

        /// <summary>
        /// One shared instance lists metadata for the seven mapped columns; the lengths 80 and 500
        /// repeat the varchar sizes and have to change together with the Column attributes.
        /// </summary>
        public class ClassMetadata
        {
            private ClassMetadata() { }
            private static readonly ClassMetadata _instance = new ClassMetadata();
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            public PropertyMetadata MedicationClassId = new PropertyMetadata("MedicationClassId", true, null, typeof(int), false);
            public PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int), false);
            public PropertyMetadata MedicationClassName = new PropertyMetadata("MedicationClassName", true, 80, typeof(string), false);
            public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string), false);
            public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid), false);
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
        }
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
        }

        /// <summary>
        /// Returns the type of the entity (MedicationClass).
        /// </summary>
        readonly static Type _type = typeof(MedicationClass);
        /// <summary>
        /// Overrides the base method to return the cached typeof(MedicationClass).
        /// </summary>
        public override Type GetEntityType()
        {
            return _type;
        }

        public void Reset()
        {
            // Clears only the modified flag; changed values stay in place.
            IsModified = false;
        }

        public MedicationClass Clone()
        {
            // A shallow copy of all fields, including MedicationClassId and GlobalId, so the clone
            // identifies the same stored row.
            return (MedicationClass)MemberwiseClone();
        }
        #endregion
    }
}
