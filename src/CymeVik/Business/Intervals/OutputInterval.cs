/*
 * Maps one row of dbo.OutputInterval for LINQ to SQL and reports edits through the change
 * notifications of PersistenceBase. Every column property setter compares the new value with its
 * field and calls OnPropertyChanging and OnPropertyChanged only when the value really differs. The
 * string setters first pass the value through StringUtils.TrimAndNullOutEmptyString, so the
 * comparison sees the cleaned value. An interval stores its offset and range twice, as a unit name
 * with counts and as seconds. Callers set the unit form and call AlignValues to derive the seconds
 * columns. ClassMetadata is one shared instance that describes the columns.
 */
using System;
using System.Data;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;
using System.Diagnostics;

using CymeVik.Business.Core;
using CymeVik.Business.Data.Dao.Intervals;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;

namespace CymeVik.Business.Intervals
{
    /// <summary>
    /// Mapping for dbo.OutputInterval. Each interval has a time-unit form (unit name and count) and
    /// a seconds form, kept in separate columns. The setters do not keep the two forms in step;
    /// AlignValues brings the seconds in line with the unit form.
    /// </summary>
    [Table(Name = "dbo.OutputInterval")]
    public class OutputInterval : PersistenceBase
    {
        /// <summary>
        /// Cached once per type, so GetEntityType returns the same Type object on every call.
        /// </summary>
        private static readonly Type _type = typeof(OutputInterval);

        private int _outputIntervalId;
        private int _outputIntervalGroupId;
        private int? _variableId;
        private string _intervalName;
        private bool _isBaseline;
        private string _fromBaselineTimeUnit;
        private int _timeUnitsFromBaseline;
        private string _maxBeforeAfterTimeUnit;
        private int _maxTimeUnitsBeforeInterval;
        private int _maxTimeUnitsAfterInterval;
        private long _secondsFromBaseline;
        private long _maxSecondsBeforeInterval;
        private long _maxSecondsAfterInterval;
        private int _lastUpdateUserId;
        private System.DateTime _lastUpdateDate;
        /// <summary>
        /// Each new instance gets its own GlobalId, like its group.
        /// </summary>
        private Guid _globalId = Guid.NewGuid();

        /// <summary>
        /// Not a column: set when a data set or filter refers to this interval.
        /// </summary>
        public bool HasData { get; set; }

        /// <summary>
        /// Instance access to the shared ClassMetadata, so code holding an OutputInterval can read
        /// column descriptions without naming the nested type.
        /// </summary>
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
        }

        public override Type GetEntityType()
        {
            return _type;
        }

        /// <summary>
        /// A singleton: the constructor is private and the single instance is created in a static
        /// readonly field. Each entry gives the column name, a flag, a length and a CLR type. The
        /// length is 80 for the three varchar(80) columns and null otherwise.
        /// </summary>
        public class ClassMetadata
        {
            private ClassMetadata() { }
            private static readonly ClassMetadata _instance = new ClassMetadata();
            public static ClassMetadata Instance { get { return _instance; } }
            
            public PropertyMetadata OutputIntervalId = new PropertyMetadata("OutputIntervalId", true, null, typeof(int));
            public PropertyMetadata OutputIntervalGroupId = new PropertyMetadata("OutputIntervalGroupId", true, null, typeof(int));
            /// <summary>
            /// The only entry with false as its second argument, matching the only nullable column,
            /// the int? VariableId.
            /// </summary>
            public PropertyMetadata VariableId = new PropertyMetadata("VariableId", false, null, typeof(int));
            public PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", true, 80, typeof(string));
            public PropertyMetadata IsBaseline = new PropertyMetadata("IsBaseline", true, null, typeof(bool));
            public PropertyMetadata FromBaselineTimeUnit = new PropertyMetadata("FromBaselineTimeUnit", true, 80, typeof(string));
            public PropertyMetadata TimeUnitsFromBaseline = new PropertyMetadata("TimeUnitsFromBaseline", true, null, typeof(int));
            public PropertyMetadata MaxBeforeAfterTimeUnit = new PropertyMetadata("MaxBeforeAfterTimeUnit", true, 80, typeof(string));
            public PropertyMetadata MaxTimeUnitsBeforeInterval = new PropertyMetadata("MaxTimeUnitsBeforeInterval", true, null, typeof(int));
            public PropertyMetadata MaxTimeUnitsAfterInterval = new PropertyMetadata("MaxTimeUnitsAfterInterval", true, null, typeof(int));
            public PropertyMetadata SecondsFromBaseline = new PropertyMetadata("SecondsFromBaseline", true, null, typeof(long));
            public PropertyMetadata MaxSecondsBeforeInterval = new PropertyMetadata("MaxSecondsBeforeInterval", true, null, typeof(long));
            public PropertyMetadata MaxSecondsAfterInterval = new PropertyMetadata("MaxSecondsAfterInterval", true, null, typeof(long));
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int));
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime));
        }
	
        /// <summary>
        /// DebuggerStepThrough makes the debugger step over this empty constructor. Field
        /// initializers still run, so each new instance already holds a fresh GlobalId.
        /// </summary>
        [DebuggerStepThrough()]
        public OutputInterval()
        {
        }

        /// <summary>
        /// Only the modified flag is cleared; no field value is changed or restored.
        /// </summary>
        public void Reset()
        {
            //need to set it to false because setting a property to itself does not trigger OnPropertyChanged in the setter and therefore
            //the object is never reset.
            IsModified = false;
        }

        public OutputInterval Clone()
        {
            // MemberwiseClone makes a shallow copy of every field, including the key and GlobalId.
            // The copy therefore has the same id as its source, and IsInsert gives the same answer
            // for both, until MarkAsNew or the OutputIntervalId setter changes it.
            OutputInterval outputIntervalCopy = (OutputInterval)this.MemberwiseClone();
            return outputIntervalCopy;
        }

        /// <summary>
        /// The key is an identity column; an unsaved interval has id 0 or the negative stand-in id
        /// its group hands out, so it must be inserted.
        /// </summary>
        public bool IsInsert()
        {
            // A freshly constructed interval has 0 here, so it reports true.
            return _outputIntervalId <= 0;
        }

        /// <summary>
        /// Clears the key so the next save inserts this interval as a new row.
        /// </summary>
        public void MarkAsNew()
        {
            // The field is written directly rather than through the setter. No change events fire,
            // UpdateChildrensPrimaryKey is not called, and IsModified keeps its value. GlobalId is
            // left unchanged.
            _outputIntervalId = 0;
        }

        /// <summary>
        /// Brings the stored seconds into step with the unit and count pairs. A pair whose unit is
        /// not chosen yet leaves its seconds untouched.
        /// </summary>
        public void AlignValues()
        {
            // A null unit skips its pair, so the matching seconds keep whatever value they held.
            // Because the unit setters null out empty strings, an empty unit also lands here as
            // null.
            if (FromBaselineTimeUnit != null)
            {
                // TypeConvert turns the stored unit name into IntervalTimeUnit, and UtilsConvert
                // turns that unit and the count into seconds. The result goes through the setter,
                // so when it equals the stored value no change events are raised.
                SecondsFromBaseline = UtilsConvert.ConvertTimeUnitToSeconds(TypeConvert.ChangeType<IntervalTimeUnit>(FromBaselineTimeUnit), TimeUnitsFromBaseline);
            }
            if (MaxBeforeAfterTimeUnit != null)
            {
                // A single unit serves both range bounds. It is converted once and applied to the
                // before count and the after count in turn.
                IntervalTimeUnit rangeTimeUnit = TypeConvert.ChangeType<IntervalTimeUnit>(MaxBeforeAfterTimeUnit);
                MaxSecondsBeforeInterval = UtilsConvert.ConvertTimeUnitToSeconds(rangeTimeUnit, MaxTimeUnitsBeforeInterval);
                MaxSecondsAfterInterval = UtilsConvert.ConvertTimeUnitToSeconds(rangeTimeUnit, MaxTimeUnitsAfterInterval);
            }
        }

        
        /// <summary>
        /// Because Storage names the backing field, LINQ to SQL reads and writes _outputIntervalId
        /// directly when it loads rows and stores the generated identity value. This setter and its
        /// notifications run only when code assigns the property.
        /// </summary>
        [Column(Name = "OutputIntervalId", Storage = "_outputIntervalId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int OutputIntervalId
        {
            get
            {
                return _outputIntervalId;
            }
            set
            {

                if ((_outputIntervalId != value))
                {
                    OnPropertyChanging("OutputIntervalId");
                    this._outputIntervalId = value;
                    // Runs after the field holds the new key and before OnPropertyChanged, so
                    // handlers of that event are notified only after it returns.
                    UpdateChildrensPrimaryKey();
                    OnPropertyChanged("OutputIntervalId");
                }
                
            }
        }
        
        [Column(Name = "OutputIntervalGroupId", Storage = "_outputIntervalGroupId", DbType = "int NOT NULL", CanBeNull = false)]
        public int OutputIntervalGroupId
        {
            get
            {
                return _outputIntervalGroupId;
            }
            set
            {

                if ((_outputIntervalGroupId != value))
                {
                    OnPropertyChanging("OutputIntervalGroupId");
                    this._outputIntervalGroupId = value;
                    OnPropertyChanged("OutputIntervalGroupId");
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

                // A nullable comparison: switching between null and a number raises the change
                // events, while null to null does not.
                if ((_variableId != value))
                {
                    OnPropertyChanging("VariableId");
                    this._variableId = value;
                    OnPropertyChanged("VariableId");
                }
                
            }
        }
        
        [Column(Name = "IntervalName", Storage = "_intervalName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string IntervalName
        {
            get
            {
                return _intervalName;
            }
            set
            {
                // The value is cleaned before the comparison, so assigning a string that cleans to
                // the stored value raises no change events.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((_intervalName != value))
                {
                    OnPropertyChanging("IntervalName");
                    this._intervalName = value;
                    OnPropertyChanged("IntervalName");
                }
                
            }
        }
        
        /// <summary>
        /// The bool property is stored in a tinyint column.
        /// </summary>
        [Column(Name = "IsBaseline", Storage = "_isBaseline", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool IsBaseline
        {
            get
            {
                return _isBaseline;
            }
            set
            {

                if ((_isBaseline != value))
                {
                    OnPropertyChanging("IsBaseline");
                    this._isBaseline = value;
                    OnPropertyChanged("IsBaseline");
                }
                
            }
        }
        
        [Column(Name = "FromBaselineTimeUnit", Storage = "_fromBaselineTimeUnit", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string FromBaselineTimeUnit
        {
            get
            {
                return _fromBaselineTimeUnit;
            }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                // A null unit here makes AlignValues leave SecondsFromBaseline as it is.
                if ((_fromBaselineTimeUnit != value))
                {
                    OnPropertyChanging("FromBaselineTimeUnit");
                    this._fromBaselineTimeUnit = value;
                    OnPropertyChanged("FromBaselineTimeUnit");
                }
                
            }
        }
        
        [Column(Name = "TimeUnitsFromBaseline", Storage = "_timeUnitsFromBaseline", DbType = "int NOT NULL", CanBeNull = false)]
        public int TimeUnitsFromBaseline
        {
            get
            {
                return _timeUnitsFromBaseline;
            }
            set
            {

                if ((_timeUnitsFromBaseline != value))
                {
                    OnPropertyChanging("TimeUnitsFromBaseline");
                    this._timeUnitsFromBaseline = value;
                    OnPropertyChanged("TimeUnitsFromBaseline");
                }
                
            }
        }
        
        [Column(Name = "MaxBeforeAfterTimeUnit", Storage = "_maxBeforeAfterTimeUnit", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string MaxBeforeAfterTimeUnit
        {
            get
            {
                return _maxBeforeAfterTimeUnit;
            }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                // This one unit governs both MaxTimeUnitsBeforeInterval and
                // MaxTimeUnitsAfterInterval. A null value makes AlignValues leave both range
                // seconds as they are.
                if ((_maxBeforeAfterTimeUnit != value))
                {
                    OnPropertyChanging("MaxBeforeAfterTimeUnit");
                    this._maxBeforeAfterTimeUnit = value;
                    OnPropertyChanged("MaxBeforeAfterTimeUnit");
                }
                
            }
        }
        
        [Column(Name = "MaxTimeUnitsBeforeInterval", Storage = "_maxTimeUnitsBeforeInterval", DbType = "int NOT NULL", CanBeNull = false)]
        public int MaxTimeUnitsBeforeInterval
        {
            get
            {
                return _maxTimeUnitsBeforeInterval;
            }
            set
            {

                if ((_maxTimeUnitsBeforeInterval != value))
                {
                    OnPropertyChanging("MaxTimeUnitsBeforeInterval");
                    this._maxTimeUnitsBeforeInterval = value;
                    OnPropertyChanged("MaxTimeUnitsBeforeInterval");
                }
                
            }
        }
        
        [Column(Name = "MaxTimeUnitsAfterInterval", Storage = "_maxTimeUnitsAfterInterval", DbType = "int NOT NULL", CanBeNull = false)]
        public int MaxTimeUnitsAfterInterval
        {
            get
            {
                return _maxTimeUnitsAfterInterval;
            }
            set
            {

                if ((_maxTimeUnitsAfterInterval != value))
                {
                    OnPropertyChanging("MaxTimeUnitsAfterInterval");
                    this._maxTimeUnitsAfterInterval = value;
                    OnPropertyChanged("MaxTimeUnitsAfterInterval");
                }
                
            }
        }
        
        [Column(Name = "SecondsFromBaseline", Storage = "_secondsFromBaseline", DbType = "bigint NOT NULL", CanBeNull = false)]
        public long SecondsFromBaseline
        {
            get
            {
                return _secondsFromBaseline;
            }
            set
            {

                // Set by AlignValues from the unit and count pair. The setter itself does not
                // check that the two forms agree.
                if ((_secondsFromBaseline != value))
                {
                    OnPropertyChanging("SecondsFromBaseline");
                    this._secondsFromBaseline = value;
                    OnPropertyChanged("SecondsFromBaseline");
                }
                
            }
        }
        
        [Column(Name = "MaxSecondsBeforeInterval", Storage = "_maxSecondsBeforeInterval", DbType = "bigint NOT NULL", CanBeNull = false)]
        public long MaxSecondsBeforeInterval
        {
            get
            {
                return _maxSecondsBeforeInterval;
            }
            set
            {

                if ((_maxSecondsBeforeInterval != value))
                {
                    OnPropertyChanging("MaxSecondsBeforeInterval");
                    this._maxSecondsBeforeInterval = value;
                    OnPropertyChanged("MaxSecondsBeforeInterval");
                }
                
            }
        }
        
        [Column(Name = "MaxSecondsAfterInterval", Storage = "_maxSecondsAfterInterval", DbType = "bigint NOT NULL", CanBeNull = false)]
        public long MaxSecondsAfterInterval
        {
            get
            {
                return _maxSecondsAfterInterval;
            }
            set
            {

                if ((_maxSecondsAfterInterval != value))
                {
                    OnPropertyChanging("MaxSecondsAfterInterval");
                    this._maxSecondsAfterInterval = value;
                    OnPropertyChanged("MaxSecondsAfterInterval");
                }
                
            }
        }
        
        [Column(Name = "GlobalId", Storage = "_globalId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false)]
        public Guid GlobalId
        {
            get
            {
                return _globalId;
            }
            set
            {

                if ((_globalId != value))
                {
                    OnPropertyChanging("GlobalId");
                    this._globalId = value;
                    OnPropertyChanged("GlobalId");
                }
                
            }
        }
        
        [Column(Name = "LastUpdateUserId", Storage = "_lastUpdateUserId", DbType = "int NOT NULL", CanBeNull = false)]
        public int LastUpdateUserId
        {
            get
            {
                return _lastUpdateUserId;
            }
            set
            {

                if ((_lastUpdateUserId != value))
                {
                    OnPropertyChanging("LastUpdateUserId");
                    this._lastUpdateUserId = value;
                    OnPropertyChanged("LastUpdateUserId");
                }
                
            }
        }
        
        [Column(Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false)]
        public System.DateTime LastUpdateDate
        {
            get
            {
                return _lastUpdateDate;
            }
            set
            {

                // DateTime equality compares ticks, so a value that differs from the stored one
                // only in milliseconds or less still counts as a change.
                if ((_lastUpdateDate != value))
                {
                    OnPropertyChanging("LastUpdateDate");
                    this._lastUpdateDate = value;
                    OnPropertyChanged("LastUpdateDate");
                }
                
            }
        }

        void UpdateChildrensPrimaryKey()
        {


        }
        
    }
}
