/*
 * Maps one row of the dbo.Encounter table to an object through LINQ to SQL attributes, with one
 * private field per column. Each column also has a property whose setter raises OnPropertyChanging
 * before storing a new value and OnPropertyChanged after it, and raises neither when the value is
 * unchanged. Reset clears IsModified, and Clone makes a shallow copy for the repository. A nested
 * ClassMetadata singleton is shared by every instance through the Metadata property. It lists one
 * PropertyMetadata per mapped column with the column name, a flag that is true exactly for the NOT
 * NULL columns, a null length and the CLR type.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;


namespace CymeVik.Business.Intervals
{
    /// <summary>
    /// Each Column attribute below names its private field as Storage, so LINQ to SQL reads and
    /// writes that field directly when it loads a row. The change notifications in the setters fire
    /// only for assignments made through the properties.
    /// </summary>
    [Table(Name = "dbo.Encounter")]
    public class Encounter : PersistenceBase
    {
        //---------------------------------------------------------
        // Variables/Properties
        //---------------------------------------------------------
        private int _encounterId;
        private int _subjectId;
        private int _projectId;
        private int _intervalId;
        private int _dataCompletionStatusId;
        private int _enrollmentStatusId;
        private DateTime _encounterDate;
        /// <summary>
        /// Nullable because the EncounterDateDouble column has no NOT NULL constraint, so a NULL in
        /// the row stays null here.
        /// </summary>
        private DateTime? _encounterDateDouble;
        /// <summary>
        /// Nullable to match the bigint column, which may hold NULL.
        /// </summary>
        private long? _secondsFromBaseline;
        private int _lastUpdateUserId;
        private DateTime _lastUpdateDate;
        private Guid _globalId;
        private bool _isDeleted;

        //---------------------------------------------------------
        // Metadata
        //---------------------------------------------------------
        public ClassMetadata Metadata
        {
            // Every Encounter returns the same ClassMetadata object, so its PropertyMetadata
            // fields describe the type rather than this instance.
            get { return ClassMetadata.Instance;  }
        }

        public override Type GetEntityType()
        {
            // Returns the Type cached in the static _type field instead of calling GetType, so a
            // subclass instance would still report Encounter.
            return _type;
        }
            
        //---------------------------------------------------------
        // Constructors
        //---------------------------------------------------------
        [DebuggerStepThrough]
        public Encounter() 
        {
        }

        // Used by the repository when retrieving it from the rep's identity map
        public void Reset()
        {
            // Only the modified flag is cleared; the property values stay as they are.
            IsModified = false;
        }

        public Encounter Clone()
        {
            // MemberwiseClone copies every field without running any setter, so the clone raises
            // no change notifications. The fields declared here are value types or nullable value
            // types, so the clone gets independent copies. Any reference-type fields inherited
            // from PersistenceBase are shared with the original.
            Encounter clone = (Encounter)this.MemberwiseClone();
            return clone;
        }
   
        //---------------------------------------------------------
        // Public Properties
        //---------------------------------------------------------
        [Column(Name = "EncounterId", Storage = "_encounterId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int EncounterId
        {
            // EncounterId is an identity column marked IsDbGenerated, so the database assigns it
            // on insert and LINQ to SQL writes the generated value back into _encounterId.
            get { return _encounterId; }
            set
            {
                // The equality check keeps unchanged assignments silent: setting 42 when
                // _encounterId is already 42 raises neither event. Every setter in this class uses
                // the same guard.
                if (_encounterId != value)
                {
                    OnPropertyChanging("EncounterId");
                    _encounterId = value;
                    // Runs after the new key is stored and before OnPropertyChanged, so anything
                    // it does sees the new value.
                    UpdateChildrensPrimaryKey();
                    OnPropertyChanged("EncounterId");
                }
            }
        }

        [Column(Name = "SubjectId", Storage="_subjectId", DbType="int NOT NULL", CanBeNull=false)]
        public int SubjectId
        {
            get { return _subjectId; }
            set
            {
                if (_subjectId != value)
                {
                    OnPropertyChanging("SubjectId");
                    _subjectId = value;
                    OnPropertyChanged("SubjectId");
                }
            }
        }

        [Column(Name = "ProjectId", Storage="_projectId", DbType="int NOT NULL", CanBeNull=false)]
        public int ProjectId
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

        [Column(Name = "IntervalId", Storage="_intervalId", DbType="int NOT NULL", CanBeNull=false)]
        public int IntervalId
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

        [Column(Name = "DataCompletionStatusId", Storage="_dataCompletionStatusId", DbType="int NOT NULL", CanBeNull=false)]
        public int DataCompletionStatusId
        {
            get { return _dataCompletionStatusId; }
            set
            {
                if (_dataCompletionStatusId != value)
                {
                    OnPropertyChanging("DataCompletionStatusId");
                    _dataCompletionStatusId = value;
                    OnPropertyChanged("DataCompletionStatusId");
                }
            }
        }

        [Column(Name = "EnrollmentStatusId", Storage="_enrollmentStatusId", DbType="int NOT NULL", CanBeNull=false)]
        public int EnrollmentStatusId
        {
            get { return _enrollmentStatusId; }
            set
            {
                if (_enrollmentStatusId != value)
                {
                    OnPropertyChanging("EnrollmentStatusId");
                    _enrollmentStatusId = value;
                    OnPropertyChanged("EnrollmentStatusId");
                }
            }
        }

        [Column(Name = "EncounterDate", Storage="_encounterDate", DbType="datetime NOT NULL", CanBeNull=false)]
        public DateTime EncounterDate
        {
            get { return _encounterDate; }
            set
            {
                // DateTime equality compares only ticks, not Kind. A value with the same ticks but
                // a different DateTimeKind therefore counts as unchanged and is not stored.
                if (_encounterDate != value)
                {
                    OnPropertyChanging("EncounterDate");
                    _encounterDate = value;
                    OnPropertyChanged("EncounterDate");
                }
            }
        }

        [Column(Name = "EncounterDateDouble", Storage="_encounterDateDouble", DbType="datetime")]
        public DateTime? EncounterDateDouble
        {
            get { return _encounterDateDouble; }
            set
            {
                // The lifted != treats two nulls as equal and treats null against a date as
                // different. Clearing an already-null value raises nothing, while the first date
                // assigned raises both events.
                if (_encounterDateDouble != value)
                {
                    OnPropertyChanging("EncounterDateDouble");
                    _encounterDateDouble = value;
                    OnPropertyChanged("EncounterDateDouble");
                }
            }
        }

        [Column(Name = "SecondsFromBaseline", Storage="_secondsFromBaseline", DbType="bigint")]
        public long? SecondsFromBaseline
        {
            get { return _secondsFromBaseline; }
            set
            {
                // Same nullable comparison as above: assigning null over null is ignored, while
                // assigning 3600 over null, or null over 3600, raises both events.
                if (_secondsFromBaseline != value)
                {
                    OnPropertyChanging("SecondsFromBaseline");
                    _secondsFromBaseline = value;
                    OnPropertyChanged("SecondsFromBaseline");
                }
            }
        }

        [Column(Name = "LastUpdateUserId", Storage="_lastUpdateUserId", DbType="int NOT NULL", CanBeNull=false)]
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

        [Column(Name = "LastUpdateDate", Storage="_lastUpdateDate", DbType="datetime NOT NULL", CanBeNull=false)]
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

        [Column(Name = "GlobalId", Storage="_globalId", DbType="uniqueidentifier NOT NULL", CanBeNull=false)]
        public Guid GlobalId
        {
            get { return _globalId; }
            set
            {
                if (_globalId != value)
                {
                    OnPropertyChanging("GlobalId");
                    _globalId = value;
                    OnPropertyChanged("GlobalId");
                }
            }
        }

        /// <summary>
        /// Exposed as bool although the DbType names a tinyint column.
        /// </summary>
        [Column(Name = "IsDeleted", Storage="_isDeleted", DbType="tinyint NOT NULL", CanBeNull=false)]
        public bool IsDeleted
        {
            get { return _isDeleted; }
            set
            {
                if (_isDeleted != value)
                {
                    OnPropertyChanging("IsDeleted");
                    _isDeleted = value;
                    OnPropertyChanged("IsDeleted");
                }
            }
        }

        private void UpdateChildrensPrimaryKey()
        {
        }      

      
        //---------------------------------------------------------
        // ClassMetadata
        //---------------------------------------------------------

        public class ClassMetadata
        {
            //---------------------------------------------------------
            // Variable/Properties
            //---------------------------------------------------------
            private static readonly ClassMetadata _instance = new ClassMetadata();

            /// <summary>
            /// Each of these fields is created once, when the single _instance is constructed
            /// during type initialization. The second argument is true for the NOT NULL columns,
            /// and the third, a length, is null for every column of this table.
            /// </summary>
            public PropertyMetadata EncounterId = new PropertyMetadata("EncounterId", true, null, typeof(Int32));
            public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", true, null, typeof(Int32));
            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(Int32));
            public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", true, null, typeof(Int32));
            public PropertyMetadata DataCompletionStatusId = new PropertyMetadata("DataCompletionStatusId", true, null, typeof(Int32));
            public PropertyMetadata EnrollmentStatusId = new PropertyMetadata("EnrollmentStatusId", true, null, typeof(Int32));
            public PropertyMetadata EncounterDate = new PropertyMetadata("EncounterDate", true, null, typeof(DateTime));
            /// <summary>
            /// These two entries carry false, matching the nullable EncounterDateDouble and
            /// SecondsFromBaseline columns. Their recorded types are the underlying DateTime and
            /// long, not the nullable forms.
            /// </summary>
            public PropertyMetadata EncounterDateDouble = new PropertyMetadata("EncounterDateDouble", false, null, typeof(DateTime));
            public PropertyMetadata SecondsFromBaseline = new PropertyMetadata("SecondsFromBaseline", false, null, typeof(long));
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(Int32));
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime));
            public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid));
            public PropertyMetadata IsDeleted = new PropertyMetadata("IsDeleted", true, null, typeof(Boolean));

            //---------------------------------------------------------
            // Constructors
            //---------------------------------------------------------
            private ClassMetadata()
            {
            }

            //---------------------------------------------------------
            // Public Properties
            //---------------------------------------------------------
            public static ClassMetadata Instance
            {
              // Returns the instance built by the static initializer; the private constructor
              // allows no other.
              get { return _instance; }
            }
        }

        /// <summary>
        /// Built once per type initialization and returned by GetEntityType.
        /// </summary>
        private static readonly Type _type = typeof(Encounter);
    }
}
