/*
 * Maps one row of the dbo.Interval table to an object that LINQ to SQL can load, track and save.
 * Each mapped property writes its private storage field, and its setter raises the changing and
 * changed notifications inherited from PersistenceBase only when the value really differs. Typed
 * enum properties and the Target and Range aliases have no storage of their own and pass through
 * those column setters, so every write, whichever name is used, reaches the same fields and
 * notifications. Child lists and scripts sit beside the columns and are filled from outside.
 * Clone, Reset and IsInsert are small helpers for copying the object, clearing the modified flag
 * and telling a new row from a saved one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using System.Linq.Expressions;
using CymeVik.Business.Core;
using CymeVik.Business.Expressions;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Intervals
{
    /// <summary>
    /// LINQ to SQL maps this class to the dbo.Interval table through the Column attributes on its
    /// properties; each column property's Storage names the private field that it reads and writes
    /// directly.
    /// </summary>
    [Table(Name = "dbo.Interval")]
    public class Interval : PersistenceBase, IInterval
    {
        /// <summary>
        /// These backing fields are the Storage targets for the mapped columns, so renaming one
        /// means changing the matching Column attribute as well.
        /// </summary>
        private int _intervalId;
        /// <summary>
        /// Each field keeps the CLR default until LINQ to SQL or a setter fills it, so a new
        /// Interval starts with zero ids, false flags and null strings.
        /// </summary>
        private int _projectId;
        private string _intervalName;
        private bool _isBaseline;
        private bool _isIntervalFixed;
        private bool _determinesScreeningStatus;
        private bool _isFirstScreeningInterval;
        private bool _allowSubjectsToCreate;
        private bool _includeInFollowupSchedule;
        private int _intervalUsageTypeId;
        /// <summary>
        /// This holds the unit as text; TargetTimeUnit converts it, and TimeUnitsFromBaseline holds
        /// the count that goes with it.
        /// </summary>
        private string _fromBaselineTimeUnit;
        private int _timeUnitsFromBaseline;
        /// <summary>
        /// This one unit string serves both the before count and the after count stored in the next
        /// two fields.
        /// </summary>
        private string _maxBeforeAfterTimeUnit;
        private int _maxTimeUnitsBeforeInterval;
        private int _maxTimeUnitsAfterInterval;
        /// <summary>
        /// The seconds fields are stored apart from the unit and count pairs and have their own
        /// bigint columns, so nothing in this class keeps them in step with those pairs.
        /// </summary>
        private long _secondsFromBaseline;
        private long _maxSecondsBeforeInterval;
        private long _maxSecondsAfterInterval;
        /// <summary>
        /// Nothing in this class writes this date when IntervalExpression is set, so keeping it
        /// current is the caller's job.
        /// </summary>
        private DateTime _intervalExpressionChangeDate;
        private string _subjectDataEntryInstructionTemplate;
        private int _lastUpdateUserId;
        private DateTime _lastUpdateDate;
        private int _intervalTypeId;
        private int _historyTrackingTypeId;
        private bool _isActive;
        private bool _forAnonymousDataEntry;
        private int _encounterSubjectCreateDays;
        /// <summary>
        /// The create and edit rule ids are nullable to match their nullable int columns, while the
        /// view rule id below is a plain int for a NOT NULL column.
        /// </summary>
        private int? _encounterSubjectCreateRuleId;
        private int _encounterSubjectEditHours;
        private int? _encounterSubjectEditRuleId;
        private int _encounterSubjectViewHours;
        private int _encounterSubjectViewRuleId;

        /// <summary>
        /// This is a typed view of IntervalUsageTypeId and has no storage of its own. Casting does
        /// not check the value, so an id with no matching enum member still round-trips unchanged.
        /// </summary>
        public IntervalUsageType IntervalUsageType
        {
            get { return (IntervalUsageType)IntervalUsageTypeId; }
            set { IntervalUsageTypeId = (int)value; }
        }

        public IntervalTimeUnit TargetTimeUnit
        {
            // The stored text goes to TypeConvert.ChangeType on every read, and nothing is cached.
            // A read right after a write therefore sees the trimmed text that the setter kept.
            get { return TypeConvert.ChangeType<IntervalTimeUnit>(FromBaselineTimeUnit); }
            // Enum ToString gives the member name for a defined value and the digits for an
            // undefined one. Writing through FromBaselineTimeUnit means trimming and the change
            // notification happen under that column's name.
            set { FromBaselineTimeUnit = value.ToString(); }
        }

        public IntervalTimeUnit RangeTimeUnit
        {
            // This reads the unit that both RangeBefore and RangeAfter are counted in, so changing
            // it reinterprets both counts.
            get { return TypeConvert.ChangeType<IntervalTimeUnit>(MaxBeforeAfterTimeUnit); }
            // Like TargetTimeUnit, this writes the name through the column setter, so the
            // notification is raised as MaxBeforeAfterTimeUnit and not as RangeTimeUnit.
            set { MaxBeforeAfterTimeUnit = value.ToString(); }
        }

        /// <summary>
        /// This alias has no storage. Its writes raise notifications named
        /// MaxTimeUnitsAfterInterval, so a listener that waits for the name RangeAfter hears
        /// nothing.
        /// </summary>
        public int RangeAfter
        {
            get { return MaxTimeUnitsAfterInterval; }
            set { MaxTimeUnitsAfterInterval = value; }
        }

        /// <summary>
        /// This is the before counterpart of RangeAfter; its notifications carry the name
        /// MaxTimeUnitsBeforeInterval.
        /// </summary>
        public int RangeBefore
        {
            get { return MaxTimeUnitsBeforeInterval; }
            set { MaxTimeUnitsBeforeInterval = value; }
        }

        /// <summary>
        /// Target is the count half of the offset from baseline, and TargetTimeUnit is its unit
        /// half. Writes are reported under TimeUnitsFromBaseline.
        /// </summary>
        public int Target
        {
            get { return TimeUnitsFromBaseline; }
            set { TimeUnitsFromBaseline = value; }
        }

        /// <summary>
        /// Typed views of the id columns below; like IntervalUsageType they have no storage of
        /// their own.
        /// </summary>
        public IntervalType IntervalType
        {
            get { return (IntervalType)IntervalTypeId; }
            set { IntervalTypeId = (int)value; }
        }

        public HistoryTrackingType HistoryTrackingType
        {
            get { return (HistoryTrackingType)HistoryTrackingTypeId; }
            set { HistoryTrackingTypeId = (int)value; }
        }

        /// <summary>
        /// The nullable cast keeps null as null both ways. An id of 2 reads back as
        /// (SubjectEncounterRule)2, and setting null stores a null id.
        /// </summary>
        public SubjectEncounterRule? EncounterSubjectCreateRule
        {
            get { return (SubjectEncounterRule?)EncounterSubjectCreateRuleId; }
            set { EncounterSubjectCreateRuleId = (int?)value; }
        }

        /// <summary>
        /// This works the same way as the create rule and is backed by EncounterSubjectEditRuleId.
        /// </summary>
        public SubjectEncounterRule? EncounterSubjectEditRule
        {
            get { return (SubjectEncounterRule?)EncounterSubjectEditRuleId; }
            set { EncounterSubjectEditRuleId = (int?)value; }
        }

        /// <summary>
        /// This one is not nullable because its column is NOT NULL. A new interval whose id is
        /// still 0 reads as (SubjectEncounterRule)0.
        /// </summary>
        public SubjectEncounterRule EncounterSubjectViewRule
        {
            get { return (SubjectEncounterRule)EncounterSubjectViewRuleId; }
            set { EncounterSubjectViewRuleId = (int)value; }
        }

        /// <summary>
        /// Child rows and scripts the DAO loads beside the interval; they are not columns.
        /// </summary>
        public IList<IntervalCustomEntityDefinition> Reconciliations { get; set; }

        /// <summary>
        /// No constructor or initializer sets these lists, so on a new Interval they are null until
        /// assigned, and callers must check before iterating.
        /// </summary>
        public IList<IntervalVariableSetting> IntervalVariableSettings { get; set; }

        public IList<IntervalVariableGroup> VariableGroups { get; set; }

        /// <summary>
        /// Setting either script leaves IntervalExpressionChangeDate and every mapped column
        /// untouched, and the setter raises no notification.
        /// </summary>
        public DataEntryScript IntervalExpression { get; set; }

        public DataEntryScript ScreeningExpression { get; set; }

        /// <summary>
        /// Computed once when the type initializes, so GetEntityType only returns the cached value.
        /// </summary>
        private static readonly Type _type = typeof(Interval);

        /// <summary>
        /// This holds per-column metadata: the name, a flag that tracks NOT NULL, the maximum
        /// length (80 for the varchar(80) columns, 0 for varchar(MAX), null for non-strings) and
        /// the CLR type.
        /// </summary>
        public class ClassMetadata
        {

            /// <summary>
            /// The private constructor keeps _instance as the only ClassMetadata that can exist.
            /// </summary>
            private ClassMetadata()
            {
            }

            /// <summary>
            /// Every Interval shares this one instance, which is reached through the Metadata
            /// property.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();
            /// <summary>
            /// The static readonly initializer runs once during type initialization, which the
            /// runtime does one time even when several threads touch the type.
            /// </summary>
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }
            /// <summary>
            /// The constructor arguments are, in order: the column name, the NOT NULL flag, the
            /// maximum length and the CLR type.
            /// </summary>
            public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", true, null, typeof(int));
            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int));
            /// <summary>
            /// The 80 here must agree with the varchar(80) in the DbType of IntervalName; changing
            /// one without the other lets them disagree.
            /// </summary>
            public PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", true, 80, typeof(string));
            public PropertyMetadata IsBaseline = new PropertyMetadata("IsBaseline", true, null, typeof(bool));
            public PropertyMetadata IsIntervalFixed = new PropertyMetadata("IsIntervalFixed", true, null, typeof(bool));
            public PropertyMetadata DeterminesScreeningStatus = new PropertyMetadata("DeterminesScreeningStatus", true, null, typeof(bool));
            public PropertyMetadata IsFirstScreeningInterval = new PropertyMetadata("IsFirstScreeningInterval", true, null, typeof(bool));
            public PropertyMetadata AllowSubjectsToCreate = new PropertyMetadata("AllowSubjectsToCreate", true, null, typeof(bool));
            public PropertyMetadata IncludeInFollowupSchedule = new PropertyMetadata("IncludeInFollowupSchedule", true, null, typeof(bool));
            public PropertyMetadata IntervalUsageTypeId = new PropertyMetadata("IntervalUsageTypeId", true, null, typeof(int));
            /// <summary>
            /// Both unit strings carry the same 80 limit as IntervalName because all three map to
            /// varchar(80).
            /// </summary>
            public PropertyMetadata FromBaselineTimeUnit = new PropertyMetadata("FromBaselineTimeUnit", true, 80, typeof(string));
            public PropertyMetadata TimeUnitsFromBaseline = new PropertyMetadata("TimeUnitsFromBaseline", true, null, typeof(int));
            public PropertyMetadata MaxBeforeAfterTimeUnit = new PropertyMetadata("MaxBeforeAfterTimeUnit", true, 80, typeof(string));
            public PropertyMetadata MaxTimeUnitsBeforeInterval = new PropertyMetadata("MaxTimeUnitsBeforeInterval", true, null, typeof(int));
            public PropertyMetadata MaxTimeUnitsAfterInterval = new PropertyMetadata("MaxTimeUnitsAfterInterval", true, null, typeof(int));
            /// <summary>
            /// The three seconds entries use long to match the bigint columns, unlike the int unit
            /// counts above them.
            /// </summary>
            public PropertyMetadata SecondsFromBaseline = new PropertyMetadata("SecondsFromBaseline", true, null, typeof(long));
            public PropertyMetadata MaxSecondsBeforeInterval = new PropertyMetadata("MaxSecondsBeforeInterval", true, null, typeof(long));
            public PropertyMetadata MaxSecondsAfterInterval = new PropertyMetadata("MaxSecondsAfterInterval", true, null, typeof(long));
            public PropertyMetadata IntervalExpressionChangeDate = new PropertyMetadata("IntervalExpressionChangeDate", true, null, typeof(DateTime));
            /// <summary>
            /// This is the only column flagged false, and it matches the nullable varchar(MAX)
            /// mapping of the template property.
            /// </summary>
            public PropertyMetadata SubjectDataEntryInstructionTemplate = new PropertyMetadata("SubjectDataEntryInstructionTemplate", false, 0, typeof(string));
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int));
            /// <summary>
            /// This is the last entry. The ten mapped columns declared after LastUpdateDate, from
            /// IntervalTypeId to EncounterSubjectViewRuleId, have no PropertyMetadata here.
            /// </summary>
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime));
        }

        public ClassMetadata Metadata
        {
            // Every Interval returns the same object that ClassMetadata.Instance returns, so the
            // metadata is never per instance.
            get { return ClassMetadata.Instance; }
        }

		
		/// <summary>
		/// The result is cached in a static field, so this never calls typeof per call.
		/// </summary>
		public override Type GetEntityType()
		{
			// Because the cached value is typeof(Interval), an instance of a derived class still
			// reports Interval as its entity type.
			return Interval._type;
		}
		
		
        /// <summary>
        /// DebuggerStepThrough makes the debugger step over this empty constructor instead of
        /// stopping inside it.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public Interval()
        {
        }

        /// <summary>
        /// This clears only the modified flag; field values are left as they are.
        /// </summary>
        public void Reset()
        {
            // IsModified is inherited, since Interval does not declare it. Notifications raised
            // before the reset are not undone.
            IsModified = false;
        }

        /// <summary>
        /// MemberwiseClone gives a shallow copy. Fields are copied, including the key, and the copy
        /// raises no change notifications.
        /// </summary>
        public Interval Clone()
        {
            // The list and script properties are copied as references, so the clone and the
            // original share them. Adding to the clone's VariableGroups therefore also changes the
            // original's list.
            Interval clone = (Interval)MemberwiseClone();

            return clone;
        }

        /// <summary>
        /// The key is an identity column, so an interval not yet saved has no positive id.
        /// </summary>
        public bool IsInsert()
        {
            // An id of 0, which is what a new instance starts with, or any negative id counts as
            // an insert. An id of 17 loaded from the table does not.
            return _intervalId <= 0;
        }

        /// <summary>
        /// The database generates this key, and LINQ to SQL writes it back after insert through the
        /// setter. That setter then calls UpdateChildrensPrimaryKey, which has an empty body.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_intervalId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int IntervalId
        {
            get { return _intervalId; }
            set
            {
                // Each setter skips notifications when the value is unchanged. Because of this,
                // assigning the same value does not mark the entity as changed.
                if (_intervalId != value)
                {
                    // LINQ to SQL change tracking needs the changing notification to come before
                    // the field is written and the changed notification to come after.
                    OnPropertyChanging("IntervalId");
                    // The field is written between the two notifications, so listeners see the old
                    // id during changing and the new id during changed.
                    _intervalId = value;
                    UpdateChildrensPrimaryKey();
                    OnPropertyChanged("IntervalId");
                }
            }
        }

        [Column(Storage = "_projectId", DbType = "int NOT NULL", CanBeNull = false)]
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

        [Column(Storage = "_intervalName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string IntervalName
        {
            get { return _intervalName; }
            set
            {
                // A blank or whitespace-only name becomes null, not empty. The column is NOT NULL,
                // so a blank name here makes the submit fail.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                // Trimming comes before the comparison. If "Visit A" is stored and "  Visit A " is
                // assigned, the values are equal and no notification fires.
                if (_intervalName != value)
                {
                    OnPropertyChanging("IntervalName");
                    _intervalName = value;
                    OnPropertyChanged("IntervalName");
                }
            }
        }

        /// <summary>
        /// The bool is mapped onto a tinyint column.
        /// </summary>
        [Column(Storage = "_isBaseline", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool IsBaseline
        {
            get { return _isBaseline; }
            set
            {
                // The in-memory bool is compared directly; the tinyint conversion happens only
                // when LINQ to SQL reads or writes the row.
                if (_isBaseline != value)
                {
                    OnPropertyChanging("IsBaseline");
                    _isBaseline = value;
                    OnPropertyChanged("IsBaseline");
                }
            }
        }

        [Column(Storage = "_isIntervalFixed", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool IsIntervalFixed
        {
            get { return _isIntervalFixed; }
            set
            {
                if (_isIntervalFixed != value)
                {
                    OnPropertyChanging("IsIntervalFixed");
                    _isIntervalFixed = value;
                    OnPropertyChanged("IsIntervalFixed");
                }
            }
        }

        [Column(Storage = "_determinesScreeningStatus", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool DeterminesScreeningStatus
        {
            get { return _determinesScreeningStatus; }
            set
            {
                if (_determinesScreeningStatus != value)
                {
                    OnPropertyChanging("DeterminesScreeningStatus");
                    _determinesScreeningStatus = value;
                    OnPropertyChanged("DeterminesScreeningStatus");
                }
            }
        }

        [Column(Storage = "_isFirstScreeningInterval", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool IsFirstScreeningInterval
        {
            get { return _isFirstScreeningInterval; }
            set
            {
                if (_isFirstScreeningInterval != value)
                {
                    OnPropertyChanging("IsFirstScreeningInterval");
                    _isFirstScreeningInterval = value;
                    OnPropertyChanged("IsFirstScreeningInterval");
                }
            }
        }

        [Column(Storage = "_allowSubjectsToCreate", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool AllowSubjectsToCreate
        {
            get { return _allowSubjectsToCreate; }
            set
            {
                if (_allowSubjectsToCreate != value)
                {
                    OnPropertyChanging("AllowSubjectsToCreate");
                    _allowSubjectsToCreate = value;
                    OnPropertyChanged("AllowSubjectsToCreate");
                }
            }
        }

        [Column(Storage = "_includeInFollowupSchedule", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool IncludeInFollowupSchedule
        {
            get { return _includeInFollowupSchedule; }
            set
            {
                if (_includeInFollowupSchedule != value)
                {
                    OnPropertyChanging("IncludeInFollowupSchedule");
                    _includeInFollowupSchedule = value;
                    OnPropertyChanged("IncludeInFollowupSchedule");
                }
            }
        }

        [Column(Storage = "_intervalUsageTypeId", DbType = "int NOT NULL", CanBeNull = false)]
        public int IntervalUsageTypeId
        {
            get { return _intervalUsageTypeId; }
            set
            {
                // IntervalUsageType writes through this setter, so a change made through the enum
                // is reported as IntervalUsageTypeId.
                if (_intervalUsageTypeId != value)
                {
                    OnPropertyChanging("IntervalUsageTypeId");
                    _intervalUsageTypeId = value;
                    OnPropertyChanged("IntervalUsageTypeId");
                }
            }
        }

        /// <summary>
        /// This is normalised like IntervalName, so a blank unit turns into null for a NOT NULL
        /// column.
        /// </summary>
        [Column(Storage = "_fromBaselineTimeUnit", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string FromBaselineTimeUnit
        {
            get { return _fromBaselineTimeUnit; }
            set
            {
                // The trimmed text is what TargetTimeUnit later hands to TypeConvert.ChangeType.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_fromBaselineTimeUnit != value)
                {
                    OnPropertyChanging("FromBaselineTimeUnit");
                    _fromBaselineTimeUnit = value;
                    OnPropertyChanged("FromBaselineTimeUnit");
                }
            }
        }

        [Column(Storage = "_timeUnitsFromBaseline", DbType = "int NOT NULL", CanBeNull = false)]
        public int TimeUnitsFromBaseline
        {
            get { return _timeUnitsFromBaseline; }
            set
            {
                // Target reads and writes this field, so both names share one value and one
                // notification.
                if (_timeUnitsFromBaseline != value)
                {
                    OnPropertyChanging("TimeUnitsFromBaseline");
                    _timeUnitsFromBaseline = value;
                    OnPropertyChanged("TimeUnitsFromBaseline");
                }
            }
        }

        /// <summary>
        /// This is normalised like IntervalName, so a blank unit turns into null for a NOT NULL
        /// column.
        /// </summary>
        [Column(Storage = "_maxBeforeAfterTimeUnit", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string MaxBeforeAfterTimeUnit
        {
            get { return _maxBeforeAfterTimeUnit; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_maxBeforeAfterTimeUnit != value)
                {
                    OnPropertyChanging("MaxBeforeAfterTimeUnit");
                    _maxBeforeAfterTimeUnit = value;
                    OnPropertyChanged("MaxBeforeAfterTimeUnit");
                }
            }
        }

        [Column(Storage = "_maxTimeUnitsBeforeInterval", DbType = "int NOT NULL", CanBeNull = false)]
        public int MaxTimeUnitsBeforeInterval
        {
            get { return _maxTimeUnitsBeforeInterval; }
            set
            {
                // RangeBefore writes here and RangeAfter writes to the next property, and the two
                // share one unit string.
                if (_maxTimeUnitsBeforeInterval != value)
                {
                    OnPropertyChanging("MaxTimeUnitsBeforeInterval");
                    _maxTimeUnitsBeforeInterval = value;
                    OnPropertyChanged("MaxTimeUnitsBeforeInterval");
                }
            }
        }

        [Column(Storage = "_maxTimeUnitsAfterInterval", DbType = "int NOT NULL", CanBeNull = false)]
        public int MaxTimeUnitsAfterInterval
        {
            get { return _maxTimeUnitsAfterInterval; }
            set
            {
                if (_maxTimeUnitsAfterInterval != value)
                {
                    OnPropertyChanging("MaxTimeUnitsAfterInterval");
                    _maxTimeUnitsAfterInterval = value;
                    OnPropertyChanged("MaxTimeUnitsAfterInterval");
                }
            }
        }

        /// <summary>
        /// The long is stored as given, with no range check and no conversion from the unit and
        /// count pair.
        /// </summary>
        [Column(Storage = "_secondsFromBaseline", DbType = "bigint NOT NULL", CanBeNull = false)]
        public long SecondsFromBaseline
        {
            get { return _secondsFromBaseline; }
            set
            {
                if (_secondsFromBaseline != value)
                {
                    OnPropertyChanging("SecondsFromBaseline");
                    _secondsFromBaseline = value;
                    OnPropertyChanged("SecondsFromBaseline");
                }
            }
        }

        [Column(Storage = "_maxSecondsBeforeInterval", DbType = "bigint NOT NULL", CanBeNull = false)]
        public long MaxSecondsBeforeInterval
        {
            get { return _maxSecondsBeforeInterval; }
            set
            {
                if (_maxSecondsBeforeInterval != value)
                {
                    OnPropertyChanging("MaxSecondsBeforeInterval");
                    _maxSecondsBeforeInterval = value;
                    OnPropertyChanged("MaxSecondsBeforeInterval");
                }
            }
        }

        [Column(Storage = "_maxSecondsAfterInterval", DbType = "bigint NOT NULL", CanBeNull = false)]
        public long MaxSecondsAfterInterval
        {
            get { return _maxSecondsAfterInterval; }
            set
            {
                if (_maxSecondsAfterInterval != value)
                {
                    OnPropertyChanging("MaxSecondsAfterInterval");
                    _maxSecondsAfterInterval = value;
                    OnPropertyChanged("MaxSecondsAfterInterval");
                }
            }
        }

        [Column(Storage = "_intervalExpressionChangeDate", DbType = "datetime NOT NULL", CanBeNull = false)]
        public DateTime IntervalExpressionChangeDate
        {
            get { return _intervalExpressionChangeDate; }
            set
            {
                // DateTime inequality compares ticks only and ignores Kind, so the same instant
                // with another Kind raises no notification.
                if (_intervalExpressionChangeDate != value)
                {
                    OnPropertyChanging("IntervalExpressionChangeDate");
                    _intervalExpressionChangeDate = value;
                    OnPropertyChanged("IntervalExpressionChangeDate");
                }
            }
        }

        /// <summary>
        /// This is the one nullable text column, so a blank template is stored as NULL.
        /// </summary>
        [Column(Storage = "_subjectDataEntryInstructionTemplate", DbType = "varchar(MAX)")]
        public string SubjectDataEntryInstructionTemplate
        {
            get { return _subjectDataEntryInstructionTemplate; }
            set
            {
                // Here a blank template stored as null is valid, unlike the NOT NULL text columns,
                // which use the same normalisation.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_subjectDataEntryInstructionTemplate != value)
                {
                    OnPropertyChanging("SubjectDataEntryInstructionTemplate");
                    _subjectDataEntryInstructionTemplate = value;
                    OnPropertyChanged("SubjectDataEntryInstructionTemplate");
                }
            }
        }

        /// <summary>
        /// Nothing in this class fills LastUpdateUserId or LastUpdateDate on save, so whoever saves
        /// must set them.
        /// </summary>
        [Column(Storage = "_lastUpdateUserId", DbType = "int NOT NULL", CanBeNull = false)]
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

        [Column(Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false)]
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

        /// <summary>
        /// IntervalType reads and writes this column through a cast.
        /// </summary>
        [Column(Storage = "_intervalTypeId", DbType = "int NOT NULL", CanBeNull = false)]
        public int IntervalTypeId
        {
            get { return _intervalTypeId; }
            set
            {
                if (_intervalTypeId != value)
                {
                    OnPropertyChanging("IntervalTypeId");
                    _intervalTypeId = value;
                    OnPropertyChanged("IntervalTypeId");
                }
            }
        }

        /// <summary>
        /// HistoryTrackingType reads and writes this column through a cast.
        /// </summary>
        [Column(Storage = "_historyTrackingTypeId", DbType = "int NOT NULL", CanBeNull = false)]
        public int HistoryTrackingTypeId
        {
            get { return _historyTrackingTypeId; }
            set
            {
                if (_historyTrackingTypeId != value)
                {
                    OnPropertyChanging("HistoryTrackingTypeId");
                    _historyTrackingTypeId = value;
                    OnPropertyChanged("HistoryTrackingTypeId");
                }
            }
        }

        /// <summary>
        /// IsActive and ForAnonymousDataEntry use bit columns, while the earlier flags use tinyint;
        /// both map to bool here.
        /// </summary>
        [Column(Storage = "_isActive", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive != value)
                {
                    OnPropertyChanging("IsActive");
                    _isActive = value;
                    OnPropertyChanged("IsActive");
                }
            }
        }

        [Column(Storage = "_forAnonymousDataEntry", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool ForAnonymousDataEntry
        {
            get { return _forAnonymousDataEntry; }
            set
            {
                if (_forAnonymousDataEntry != value)
                {
                    OnPropertyChanging("ForAnonymousDataEntry");
                    _forAnonymousDataEntry = value;
                    OnPropertyChanged("ForAnonymousDataEntry");
                }
            }
        }

        /// <summary>
        /// This count is a plain int with no check for range or sign.
        /// </summary>
        [Column(Storage = "_encounterSubjectCreateDays", DbType = "int NOT NULL", CanBeNull = false)]
        public int EncounterSubjectCreateDays
        {
            get { return _encounterSubjectCreateDays; }
            set
            {
                if (_encounterSubjectCreateDays != value)
                {
                    OnPropertyChanging("EncounterSubjectCreateDays");
                    _encounterSubjectCreateDays = value;
                    OnPropertyChanged("EncounterSubjectCreateDays");
                }
            }
        }

        [Column(Storage = "_encounterSubjectCreateRuleId", DbType = "int")]
        public int? EncounterSubjectCreateRuleId
        {
            get { return _encounterSubjectCreateRuleId; }
            set
            {
                // The lifted comparison treats null and null as equal, but null and 0 as
                // different, so moving from no rule to id 0 does raise a notification.
                if (_encounterSubjectCreateRuleId != value)
                {
                    OnPropertyChanging("EncounterSubjectCreateRuleId");
                    _encounterSubjectCreateRuleId = value;
                    OnPropertyChanged("EncounterSubjectCreateRuleId");
                }
            }
        }

        [Column(Storage = "_encounterSubjectEditHours", DbType = "int NOT NULL", CanBeNull = false)]
        public int EncounterSubjectEditHours
        {
            get { return _encounterSubjectEditHours; }
            set
            {
                if (_encounterSubjectEditHours != value)
                {
                    OnPropertyChanging("EncounterSubjectEditHours");
                    _encounterSubjectEditHours = value;
                    OnPropertyChanged("EncounterSubjectEditHours");
                }
            }
        }

        [Column(Storage = "_encounterSubjectEditRuleId", DbType = "int")]
        public int? EncounterSubjectEditRuleId
        {
            get { return _encounterSubjectEditRuleId; }
            set
            {
                // This backs EncounterSubjectEditRule, and null means no edit rule.
                if (_encounterSubjectEditRuleId != value)
                {
                    OnPropertyChanging("EncounterSubjectEditRuleId");
                    _encounterSubjectEditRuleId = value;
                    OnPropertyChanged("EncounterSubjectEditRuleId");
                }
            }
        }

        [Column(Storage = "_encounterSubjectViewHours", DbType = "int NOT NULL", CanBeNull = false)]
        public int EncounterSubjectViewHours
        {
            get { return _encounterSubjectViewHours; }
            set
            {
                if (_encounterSubjectViewHours != value)
                {
                    OnPropertyChanging("EncounterSubjectViewHours");
                    _encounterSubjectViewHours = value;
                    OnPropertyChanged("EncounterSubjectViewHours");
                }
            }
        }

        [Column(Storage = "_encounterSubjectViewRuleId", DbType = "int NOT NULL", CanBeNull = false)]
        public int EncounterSubjectViewRuleId
        {
            get { return _encounterSubjectViewRuleId; }
            set
            {
                // This backs the non-nullable EncounterSubjectViewRule, so every interval carries
                // some view rule id, 0 included.
                if (_encounterSubjectViewRuleId != value)
                {
                    OnPropertyChanging("EncounterSubjectViewRuleId");
                    _encounterSubjectViewRuleId = value;
                    OnPropertyChanged("EncounterSubjectViewRuleId");
                }
            }
        }

        /// <summary>
        /// This is called only when IntervalId changes, and its body is empty.
        /// </summary>
        private void UpdateChildrensPrimaryKey()
        {
        }
    }
}
