/*
 * Represents one interval row of export metadata as a LINQ to SQL mapped entity built on
 * PersistenceBase. Each mapped property reads and writes the private field named in its Column
 * attribute. Its setter raises OnPropertyChanging before and OnPropertyChanged after a real
 * change, and does nothing when the value is equal. Two sequence-number properties carry no Column
 * attribute and are not mapped. The nested ClassMetadata singleton, exposed through Metadata,
 * describes each mapped column by name, a flag, an optional length and a CLR type.
 */
using System;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using System.Data.Linq.Mapping;

namespace CymeVik.Business.DataSets.Export
{
    public class ExportMetaDataIntervalRecord : PersistenceBase
    {
        #region Private members
            
	    private int _intervalId;
	    private string _intervalName;
	    private bool _isBaseline;
	    private bool? _isFirstScreeningInterval;
	    private bool? _isIntervalFixed;
	    private long _secondsFromBaseline;
	    private long _maxSecondsBeforeInterval;
	    private long _maxSecondsAfterInterval;
	
        #endregion

        #region Extended Properties

        /// <summary>
        /// There is no Column attribute, so LINQ to SQL neither loads nor saves these two values,
        /// and setting them raises no change notification.
        /// </summary>
        public int IntervalSequenceNumber { get; set; }
        public string IntervalSequenceNumberString { get; set; }

        #endregion
        #region Constructors
        [System.Diagnostics.DebuggerStepThrough]
        public ExportMetaDataIntervalRecord()
        {
        }

        #endregion

        #region Metadata

        /// <summary>
        /// Every instance returns the same shared ClassMetadata object, and a value assigned here
        /// is discarded.
        /// </summary>
        public ClassMetadata Metadata
        {
            get
            {
                return ClassMetadata.Instance;
            }

            set
            {
                //do nothing, needed for serialization all the way down to the UI
            }
        }

        #endregion

        #region Entity identifiers and names
            /// <summary>
            /// Built once for the type, so GetEntityType always returns this Type object;
            /// TaskDAO.DeleteEntityList, for example, passes an entity's GetEntityType to GetTable
            /// to pick its table.
            /// </summary>
            private static readonly Type _type = typeof(ExportMetaDataIntervalRecord);

        public override Type GetEntityType()
        {
            return _type;
        }

        #endregion

        #region Overridden methods
        /// <summary>
        /// Only clears IsModified; the field values stay as they are.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy; every field declared in this class is a value type
        /// or an immutable string, so the copy's column values change independently of the
        /// original's.
        /// </summary>
        public ExportMetaDataIntervalRecord Clone()
        {
            ExportMetaDataIntervalRecord copy = (ExportMetaDataIntervalRecord)MemberwiseClone();

            return copy;
        }

        #endregion
        #region Public properties

        	
	/// <summary>
	/// Storage points LINQ to SQL at the backing field, so rows it materializes are written into
	/// the field directly, bypassing this setter and its notifications.
	/// </summary>
	[Column(Storage="_intervalId", Name="IntervalId", DbType="int NOT NULL", CanBeNull=false)]
	public int IntervalId {
		get
		{
			return _intervalId;
		}
		set
		{
			// The equality test keeps a repeated assignment of the same value from raising change
			// events.
			if (_intervalId != value)
			{
				OnPropertyChanging("IntervalId");
				_intervalId = value;
				OnPropertyChanged("IntervalId");
			}
		}
	}
		
	[Column(Storage="_intervalName", Name="IntervalName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
	public string IntervalName {
		get
		{
			return _intervalName;
		}
		set
		{
			// The value goes through StringUtils.TrimAndNullOutEmptyString before the comparison,
			// so an assignment that normalizes to the stored string raises no notification.
			value = StringUtils.TrimAndNullOutEmptyString(value);
			if (_intervalName != value)
			{
				OnPropertyChanging("IntervalName");
				_intervalName = value;
				OnPropertyChanged("IntervalName");
			}
		}
	}
		
	/// <summary>
	/// A tinyint NOT NULL column is mapped to bool here; the nullable tinyint columns below map to
	/// bool? instead.
	/// </summary>
	[Column(Storage="_isBaseline", Name="IsBaseline", DbType="tinyint NOT NULL", CanBeNull=false)]
	public bool IsBaseline {
		get
		{
			return _isBaseline;
		}
		set
		{
			if (_isBaseline != value)
			{
				OnPropertyChanging("IsBaseline");
				_isBaseline = value;
				OnPropertyChanged("IsBaseline");
			}
		}
	}
		
	/// <summary>
	/// There is no CanBeNull=false, so null is stored and read back as database NULL.
	/// </summary>
	[Column(Storage="_isFirstScreeningInterval", Name="IsFirstScreeningInterval", DbType="tinyint")]
	public bool? IsFirstScreeningInterval {
		get
		{
			return _isFirstScreeningInterval;
		}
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
		
	[Column(Storage="_isIntervalFixed", Name="IsIntervalFixed", DbType="tinyint")]
	public bool? IsIntervalFixed {
		get
		{
			return _isIntervalFixed;
		}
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
		
	/// <summary>
	/// The three long columns are bigint NOT NULL, and a new record holds 0 in each until it is
	/// set.
	/// </summary>
	[Column(Storage="_secondsFromBaseline", Name="SecondsFromBaseline", DbType="bigint NOT NULL", CanBeNull=false)]
	public long SecondsFromBaseline {
		get
		{
			return _secondsFromBaseline;
		}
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
		
	[Column(Storage="_maxSecondsBeforeInterval", Name="MaxSecondsBeforeInterval", DbType="bigint NOT NULL", CanBeNull=false)]
	public long MaxSecondsBeforeInterval {
		get
		{
			return _maxSecondsBeforeInterval;
		}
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
		
	[Column(Storage="_maxSecondsAfterInterval", Name="MaxSecondsAfterInterval", DbType="bigint NOT NULL", CanBeNull=false)]
	public long MaxSecondsAfterInterval {
		get
		{
			return _maxSecondsAfterInterval;
		}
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
	
        #endregion
        
        #region Update child primary keys

        private void UpdateChildrensPrimaryKey()
        {
        }

        #endregion

        #region Nested Type: ClassMetadata

        /// <summary>
        /// Singleton: the private constructor and the static readonly instance mean all records
        /// share one ClassMetadata, and its public fields are created once along with it.
        /// </summary>
        public class ClassMetadata
        {
            private ClassMetadata()
            {
            }

            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            private static readonly ClassMetadata _instance = new ClassMetadata();

            /// <summary>
            /// The arguments are the name, a flag that is true exactly for the NOT NULL columns, a
            /// length (80 only for IntervalName, matching varchar(80)), and the CLR type.
            /// </summary>
            public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", true, default(int?), typeof(int));
            public PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", true, (int?)80, typeof(string));
            public PropertyMetadata IsBaseline = new PropertyMetadata("IsBaseline", true, default(int?), typeof(bool));
            /// <summary>
            /// Declared with typeof(bool) although the property is bool?; the nullability shows
            /// only through the false flag.
            /// </summary>
            public PropertyMetadata IsFirstScreeningInterval = new PropertyMetadata("IsFirstScreeningInterval", false, default(int?), typeof(bool));
            public PropertyMetadata IsIntervalFixed = new PropertyMetadata("IsIntervalFixed", false, default(int?), typeof(bool));
            public PropertyMetadata SecondsFromBaseline = new PropertyMetadata("SecondsFromBaseline", true, default(int?), typeof(long));
            public PropertyMetadata MaxSecondsBeforeInterval = new PropertyMetadata("MaxSecondsBeforeInterval", true, default(int?), typeof(long));
            public PropertyMetadata MaxSecondsAfterInterval = new PropertyMetadata("MaxSecondsAfterInterval", true, default(int?), typeof(long));
        }

        #endregion

    }
}
