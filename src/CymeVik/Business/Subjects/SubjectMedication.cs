/*
 * Maps one row of dbo.SubjectMedication for LINQ to SQL: one medication used by one subject from a
 * begin date to an optional end date, with dose, times per day, route, indication and note. Each
 * property setter compares the value against its backing field and, only when they differ, calls
 * OnPropertyChanging, writes the field and calls OnPropertyChanged, so assigning the same value
 * again raises nothing. Because every Column names its Storage field, values loaded from the
 * database are written to the fields directly and skip these setters. The nested ClassMetadata
 * singleton describes each mapped column for code that reads Metadata.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.Data.Linq.Mapping;

namespace CymeVik.Business.Subjects
{
    [Table(Name = "dbo.SubjectMedication")]
    public class SubjectMedication : CymeVik.Business.Core.PersistenceBase
    {
        /// <summary>
        /// Cached, so GetEntityType returns typeof(SubjectMedication) even for a subclass instance
        /// that does not override it.
        /// </summary>
        private static readonly Type _type = typeof(SubjectMedication);
        private int _subjectMedicationId;
        private int _subjectId;
        private int _medicationId;
        private DateTime _beginDate;
        private DateTime? _endDate;
        private double _dose;
        private double _timesPerDay;
        private int? _administrationRouteId;
        private string _indication;
        private string _note;
        /// <summary>
        /// Each new object gets a fresh random Guid; rows loaded from the database overwrite it
        /// through the Storage mapping.
        /// </summary>
        private Guid _globalId = Guid.NewGuid();
        private int _lastUpdateUserId;
        private DateTime _lastUpdateDate;

        /// <summary>
        /// Initializes a new instance of the <see cref="SubjectMedication"/> class.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public SubjectMedication()
        {
        }

        /// <summary>
        /// Sets the entity to be in a unmodified state.
        /// </summary>
        public void Reset()
        {
            // Clears only the modified flag; no field value is rolled back.
            IsModified = false;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public SubjectMedication Clone()
        {
            // Shallow copy, but every field is a value type or a string, so the copy is
            // independent; it keeps the same SubjectMedicationId and GlobalId as the source.
            return (SubjectMedication)this.MemberwiseClone();
        }

        public bool IsInsert()
        {
            // Negates EntityIdManager.IsIdForPersistedEntity, so the insert-or-update choice
            // depends entirely on how that check judges the current id value.
            return !Common.Core.Entities.EntityIdManager.IsIdForPersistedEntity(SubjectMedicationId);
        }

        /// <summary>
        /// Gets or sets the subject medication id.
        /// </summary>
        [Column(Name = "SubjectMedicationId", Storage = "_subjectMedicationId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int SubjectMedicationId
        {
            get
            {
                return this._subjectMedicationId;
            }
            // The column is IsDbGenerated, so the database assigns this id on insert; setting it
            // by hand still raises both notifications.
            set
            {
                if (this._subjectMedicationId != value)
                {
                    this.OnPropertyChanging("SubjectMedicationId");
                    this._subjectMedicationId = value;
                    this.OnPropertyChanged("SubjectMedicationId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the subject id.
        /// </summary>
        [Column(Name = "SubjectId", Storage = "_subjectId", DbType = "int NOT NULL", CanBeNull = false)]
        public int SubjectId
        {
            get
            {
                return this._subjectId;
            }
            // SubjectId and MedicationId are non-nullable ints, so an unassigned value stays 0
            // rather than null.
            set
            {
                if (this._subjectId != value)
                {
                    this.OnPropertyChanging("SubjectId");
                    this._subjectId = value;
                    this.OnPropertyChanged("SubjectId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the medication id.
        /// </summary>
        [Column(Name = "MedicationId", Storage = "_medicationId", DbType = "int NOT NULL", CanBeNull = false)]
        public int MedicationId
        {
            get
            {
                return this._medicationId;
            }
            set
            {
                if (this._medicationId != value)
                {
                    this.OnPropertyChanging("MedicationId");
                    this._medicationId = value;
                    this.OnPropertyChanged("MedicationId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the begin date.
        /// </summary>
        [Column(Name = "BeginDate", Storage = "_beginDate", DbType = "datetime NOT NULL", CanBeNull = false)]
        public DateTime BeginDate
        {
            get
            {
                return this._beginDate;
            }
            // DateTime equality compares ticks only, so a value with the same ticks but a
            // different Kind counts as equal and raises no notification.
            set
            {
                if (this._beginDate != value)
                {
                    this.OnPropertyChanging("BeginDate");
                    this._beginDate = value;
                    this.OnPropertyChanged("BeginDate");
                }
            }
        }

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        [Column(Name = "EndDate", Storage = "_endDate", DbType = "datetime")]
        public DateTime? EndDate
        {
            get
            {
                return this._endDate;
            }
            set
            {
                // Lifted comparison: null to null raises nothing, while null to a date, or a date
                // to null, raises both notifications.
                if (this._endDate != value)
                {
                    this.OnPropertyChanging("EndDate");
                    this._endDate = value;
                    this.OnPropertyChanged("EndDate");
                }
            }
        }

        /// <summary>
        /// Gets or sets the dose.
        /// </summary>
        [Column(Name = "Dose", Storage = "_dose", DbType = "decimal NOT NULL", CanBeNull = false)]
        public double Dose
        {
            get
            {
                return this._dose;
            }
            set
            {
                // Exact floating-point comparison: assigning double.NaN raises notifications every
                // time, because NaN never equals itself.
                if (this._dose != value)
                {
                    this.OnPropertyChanging("Dose");
                    this._dose = value;
                    this.OnPropertyChanged("Dose");
                }
            }
        }

        /// <summary>
        /// Gets or sets the times per day.
        /// </summary>
        [Column(Name = "TimesPerDay", Storage = "_timesPerDay", DbType = "decimal NOT NULL", CanBeNull = false)]
        public double TimesPerDay
        {
            get
            {
                return this._timesPerDay;
            }
            set
            {
                // Same exact comparison as Dose, so 0.1 + 0.2 differs from 0.3 and counts as a
                // change.
                if (this._timesPerDay != value)
                {
                    this.OnPropertyChanging("TimesPerDay");
                    this._timesPerDay = value;
                    this.OnPropertyChanged("TimesPerDay");
                }
            }
        }

        /// <summary>
        /// Gets or sets the administration route id.
        /// </summary>
        [Column(Name = "AdministrationRouteId", Storage = "_administrationRouteId", DbType = "int")]
        public int? AdministrationRouteId
        {
            get
            {
                return this._administrationRouteId;
            }
            set
            {
                // Nullable to match the nullable int column; null maps to a database NULL.
                if (this._administrationRouteId != value)
                {
                    this.OnPropertyChanging("AdministrationRouteId");
                    this._administrationRouteId = value;
                    this.OnPropertyChanged("AdministrationRouteId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the indication.
        /// </summary>
        [Column(Name = "Indication", Storage = "_indication", DbType = "varchar(250)")]
        public string Indication
        {
            get
            {
                return this._indication;
            }
            set
            {
                // The incoming text is normalized first, so both the comparison and the stored
                // value use the normalized form; values loaded through Storage skip this step. The
                // 250-character column length matches the 250 in ClassMetadata.
                value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
                if (this._indication != value)
                {
                    this.OnPropertyChanging("Indication");
                    this._indication = value;
                    this.OnPropertyChanged("Indication");
                }
            }
        }

        /// <summary>
        /// Gets or sets the note.
        /// </summary>
        [Column(Name = "Note", Storage = "_note", DbType = "varchar(500)")]
        public string Note
        {
            get
            {
                return this._note;
            }
            set
            {
                // Same normalization as Indication, for a 500-character column.
                value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
                if (this._note != value)
                {
                    this.OnPropertyChanging("Note");
                    this._note = value;
                    this.OnPropertyChanged("Note");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Global id.
        /// </summary>
        [Column(Name = "GlobalId", Storage = "_globalId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false)]
        public Guid GlobalId
        {
            get
            {
                return this._globalId;
            }
            set
            {
                // A new object starts with its own Guid, but assigning another one replaces it and
                // raises both notifications; a Clone keeps the source's value.
                if (this._globalId != value)
                {
                    this.OnPropertyChanging("GlobalId");
                    this._globalId = value;
                    this.OnPropertyChanged("GlobalId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the last update user id.
        /// </summary>
        [Column(Name = "LastUpdateUserId", Storage = "_lastUpdateUserId", DbType = "int NOT NULL", CanBeNull = false)]
        public int LastUpdateUserId
        {
            get
            {
                return this._lastUpdateUserId;
            }
            set
            {
                // Nothing in this class assigns it, so it is 0 on a new object.
                if (this._lastUpdateUserId != value)
                {
                    this.OnPropertyChanging("LastUpdateUserId");
                    this._lastUpdateUserId = value;
                    this.OnPropertyChanged("LastUpdateUserId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the last update date.
        /// </summary>
        [Column(Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false)]
        public DateTime LastUpdateDate
        {
            get
            {
                return this._lastUpdateDate;
            }
            set
            {
                // Nothing in this class assigns it, so it is DateTime.MinValue on a new object.
                if (this._lastUpdateDate != value)
                {
                    this.OnPropertyChanging("LastUpdateDate");
                    this._lastUpdateDate = value;
                    this.OnPropertyChanged("LastUpdateDate");
                }
            }
        }

        public override Type GetEntityType()
        {
            // Returns the cached type object rather than calling GetType on the instance.
            return _type;
        }

        /// <summary>
        /// Holds one PropertyMetadata per mapped column. The second constructor argument is true
        /// exactly for the NOT NULL columns. The third carries the varchar length for Indication
        /// (250) and Note (500), and is null for the rest.
        /// </summary>
        public class ClassMetadata
        {
            /// <summary>
            /// Created once, when the type is first used; the private constructor prevents any
            /// other instance.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();

            private ClassMetadata()
            {
            }

            public static ClassMetadata Instance { get { return _instance; } }


            /// <summary>
            /// These are public, non-readonly fields on a shared instance, so a change to one is
            /// seen through every SubjectMedication's Metadata.
            /// </summary>
            public CymeVik.Common.Core.Entities.PropertyMetadata SubjectMedicationId = new CymeVik.Common.Core.Entities.PropertyMetadata("SubjectMedicationId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata SubjectId = new CymeVik.Common.Core.Entities.PropertyMetadata("SubjectId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata MedicationId = new CymeVik.Common.Core.Entities.PropertyMetadata("MedicationId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata BeginDate = new CymeVik.Common.Core.Entities.PropertyMetadata("BeginDate", true, null, typeof(DateTime), false);
            /// <summary>
            /// EndDate and AdministrationRouteId are described by their underlying types, DateTime
            /// and int, with false as the second argument because their columns are nullable.
            /// </summary>
            public CymeVik.Common.Core.Entities.PropertyMetadata EndDate = new CymeVik.Common.Core.Entities.PropertyMetadata("EndDate", false, null, typeof(DateTime), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata Dose = new CymeVik.Common.Core.Entities.PropertyMetadata("Dose", true, null, typeof(double), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata TimesPerDay = new CymeVik.Common.Core.Entities.PropertyMetadata("TimesPerDay", true, null, typeof(double), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata AdministrationRouteId = new CymeVik.Common.Core.Entities.PropertyMetadata("AdministrationRouteId", false, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata Indication = new CymeVik.Common.Core.Entities.PropertyMetadata("Indication", false, 250, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata Note = new CymeVik.Common.Core.Entities.PropertyMetadata("Note", false, 500, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata GlobalId = new CymeVik.Common.Core.Entities.PropertyMetadata("GlobalId", true, null, typeof(Guid), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata LastUpdateUserId = new CymeVik.Common.Core.Entities.PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata LastUpdateDate = new CymeVik.Common.Core.Entities.PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
        }

        /// <summary>
        /// Every entity returns the same shared ClassMetadata object.
        /// </summary>
        public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }

    }
}
