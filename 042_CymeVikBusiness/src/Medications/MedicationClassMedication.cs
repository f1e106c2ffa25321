/*
 * Maps one row of dbo.MedicationClassMedication for LINQ to SQL, linking a medication id to a
 * medication class id. The two ids together form a composite primary key, and two audit columns
 * record the last updating user and time. Each persisted setter raises the inherited changing and
 * changed notifications only when the value really differs. The static Create factory and the
 * unmapped MedicationClassName carry display data alongside the keys. One shared ClassMetadata
 * instance describes the four columns.
 */
using System;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Medications
{
    [Table(Name = "dbo.MedicationClassMedication")]
    public class MedicationClassMedication : PersistenceBase
    {
        #region Private Instance Fields

        /// <summary>
        /// Each of these backing fields is named as the Storage of its Column attribute, so LINQ to
        /// SQL writes these fields directly when it loads a row, and the setter logic does not run
        /// then.
        /// </summary>
        private int _medicationClassId;
        private int _medicationId;
        private int _lastUpdateUserId;
        private DateTime _lastUpdateDate;

        #endregion

        #region Other Properties

        /// <summary>
        /// No Column attribute, so this value is neither loaded from nor saved to the table; only
        /// Create or a caller fills it.
        /// </summary>
        public string MedicationClassName { get; set; }

        /// <summary>
        /// Assigns through the setters, so notifications fire only for ids that differ from the
        /// default 0. For example, Create(0, 7, "Class A") raises them for MedicationClassId alone.
        /// The audit fields keep their defaults of 0 and DateTime.MinValue.
        /// </summary>
        public static MedicationClassMedication Create(int medicationId, int medicationClassId, string medicationClassName)
        {
            var item = new MedicationClassMedication();
            item.MedicationId = medicationId;
            item.MedicationClassId = medicationClassId;
            item.MedicationClassName = medicationClassName;
            return item;
        }

        #endregion

        #region Persisted Properties

        /// <summary>
        /// First half of the composite key; a row is identified only by this id together with
        /// MedicationId, not by either one alone.
        /// </summary>
        [Column(Name = "MedicationClassId", Storage = "_medicationClassId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int MedicationClassId
        {
            get { return _medicationClassId; }
            set
            {
                // The equality guard means assigning the id a row already holds raises no changing
                // or changed notification.
                if (_medicationClassId != value)
                {
                    OnPropertyChanging("MedicationClassId");
                    _medicationClassId = value;
                    OnPropertyChanged("MedicationClassId");
                }
            }
        }

        [Column(Name = "MedicationId", Storage = "_medicationId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int MedicationId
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

        [Column(Name = "LastUpdateUserId", Storage = "_lastUpdateUserId", DbType = "int NOT NULL", CanBeNull = false)]
        public int LastUpdateUserId
        {
            get { return _lastUpdateUserId; }
            set
            {
                if (_lastUpdateUserId != value)
                {
                    OnPropertyChanging("LastUpdateUserId");
                    _lastUpdateUserId = value;
                    OnPropertyChanged("LastUpdateUserId");
                }
            }
        }

        [Column(Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false)]
        public DateTime LastUpdateDate
        {
            get { return _lastUpdateDate; }
            set
            {
                if (_lastUpdateDate != value)
                {
                    OnPropertyChanging("LastUpdateDate");
                    _lastUpdateDate = value;
                    OnPropertyChanged("LastUpdateDate");
                }
            }
        }

        #endregion

        #region Schema Desciptions

        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
        }

        /// <summary>
        /// Built once by the static initializer and shared by every entity through Metadata. The
        /// second constructor argument is true for each column here, matching their NOT NULL
        /// declarations.
        /// </summary>
        public class ClassMetadata
        {
            public PropertyMetadata MedicationClassId = new PropertyMetadata("MedicationClassId", true, null, typeof (int));
            public PropertyMetadata MedicationId = new PropertyMetadata("MedicationId", true, null, typeof(int));
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int));
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime));

            #region Singleton Initialization

            private ClassMetadata() { }
            private static readonly ClassMetadata _instance = new ClassMetadata();

            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            #endregion
        }

        #endregion

        #region Common Code that should be generated

        private static readonly Type _type = typeof(MedicationClassMedication);

        /// <summary>
        /// Returns the type cached in _type rather than calling GetType(), so the answer is
        /// MedicationClassMedication even for an instance of a derived class.
        /// </summary>
        public override Type GetEntityType()
        {
            return _type;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public MedicationClassMedication() { }

        //Reset flag for ChangeTracking support
        public void Reset()
        {
            // Clears only the modified flag; every field value stays as it is.
            IsModified = false;
        }

        public MedicationClassMedication Clone()
        {
            // MemberwiseClone copies every field, inherited ones included, so the copy starts with
            // the same modified state as the original.
            var copy = (MedicationClassMedication)this.MemberwiseClone();
            return copy;
        }

        #endregion
    }
}
