/*
 * A LINQ to SQL entity for dbo.MedicationClassMedication, the link row tying one medication to one
 * medication class, with audit fields and an unmapped class name. Its key combines both ids and
 * neither is generated by the database, so callers supply them, for example through Create.
 * Setters raise the change events only on a real change, and a ClassMetadata singleton describes
 * the four mapped columns.
 */
using System;
using System.Data.Linq.Mapping;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Core;

namespace CymeVik.Business.Medications
{
    [Table(Name="dbo.MedicationClassMedication")]
    public class MedicationClassMedication : PersistenceBase
    {
        /// <summary>
        /// Carries no Column attribute, so LINQ to SQL neither reads nor writes it; as an
        /// auto-property it raises no change events, and it is absent from ClassMetadata too.
        /// </summary>
        public string MedicationClassName { get; set; }

        public static MedicationClassMedication Create(int medicationId, int medicationClassId, string medicationClassName)
        {
            // The initializer goes through the setters, so events fire for each id that differs
            // from the default 0. For example, Create(5, 0, "A") raises them for MedicationId
            // only, because setting MedicationClassId to 0 changes nothing.
            var medicationClassMedication = new MedicationClassMedication()
            {
                MedicationId = medicationId,
                MedicationClassId = medicationClassId,
                MedicationClassName = medicationClassName
            };
            return medicationClassMedication;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public MedicationClassMedication()
        {
        }

        #region Fields
        private int _medicationClassId;
        /// <summary>
        /// Half of the composite primary key; the database does not supply it, so whatever value is
        /// set is what gets inserted, and LINQ to SQL identifies the row by this id together with
        /// MedicationId.
        /// </summary>
        [Column(Name = "MedicationClassId", Storage = "_medicationClassId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull=false)]
        public int MedicationClassId
        {
            get
            {
                return this._medicationClassId;
            }
            set
            {
                if ((this._medicationClassId != value))
                {
                    this.OnPropertyChanging("MedicationClassId");
                    this._medicationClassId = value;
                    this.OnPropertyChanged("MedicationClassId");
                }
            }
        }
        
        private int _medicationId;
        /// <summary>
        /// The other half of the key; the pair is unique per row, so a given medication can be
        /// linked to a given class only once.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_medicationId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
        public int MedicationId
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
        /// <summary>
        /// No setter here fills the audit fields; they stay at 0 and DateTime.MinValue until
        /// assigned.
        /// </summary>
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

        /// <summary>
        /// The shared metadata lists only the four mapped columns, all with true as the second
        /// argument and no length, since none of them is a string.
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
            public PropertyMetadata MedicationId = new PropertyMetadata("MedicationId", true, null, typeof(int), false);
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);

        }
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
        }

        /// <summary>
        /// Returns the type of the entity (MedicationClassMedication).
        /// </summary>
        readonly static Type _type = typeof(MedicationClassMedication);
        /// <summary>
        /// Returns the Type cached once in the static field.
        /// </summary>
        public override Type GetEntityType()
        {
            return _type;
        }

        public void Reset()
        {
            // Resets the modified flag only; ids and audit values are kept.
            IsModified = false;
        }

        public MedicationClassMedication Clone()
        {
            // A shallow copy: both key ids and MedicationClassName are copied, so the clone points
            // to the same link row.
            return (MedicationClassMedication)MemberwiseClone();
        }
        #endregion
    }
}
