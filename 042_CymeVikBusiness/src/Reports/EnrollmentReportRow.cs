/*
 * Represents one enrollment report row, mapping each property through LINQ to SQL Column
 * attributes onto a private storage field. A nested singleton repeats the column names, required
 * flags, lengths and CLR types as PropertyMetadata. Every setter assigns only when the incoming
 * value differs from the stored one, wrapping the assignment in the inherited OnPropertyChanging
 * and OnPropertyChanged calls. The three string setters first pass the value through
 * StringUtils.TrimAndNullOutEmptyString. Reset clears the inherited IsModified flag without
 * touching data, and Clone returns a shallow copy.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Data;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Reports
{		
	///<summary>
	/// There are no comments for EnrollmentReportRow in the schema.
	///</summary>
	public class EnrollmentReportRow : PersistenceBase
	{
        /// <summary>
        /// Storage fields for the mapped columns. Rows materialized by a query are filled here
        /// directly, so neither the string normalization nor the change callbacks run for loaded
        /// values.
        /// </summary>
        private int _intervalId;
        private string _intervalName;
        private bool _isIntervalFixed;
        private long _secondsFromBaseline;
        private string _monthYear;
        private string _yearMonth;
        private int? _quantity;


        #region Custom Properties
        
        /// <summary>
        /// Returns the shared metadata singleton; the empty setter silently discards assignments.
        /// </summary>
        public EnrollmentReportRow.ClassMetadata Metadata
		{
			get { return EnrollmentReportRow.ClassMetadata.Instance; }
			set {}
		}

		public override Type GetEntityType()
		{
			return _type;
		}

		private static readonly Type _type = typeof(EnrollmentReportRow);

		#endregion


		#region [ Constructors ]
		
		[System.Diagnostics.DebuggerStepThrough]
		public EnrollmentReportRow() {}

        /// <summary>
        /// Reset the isModified flag, but not the values.
        /// </summary>
        public void Reset()
        {
            this.IsModified = false;
        }

		public EnrollmentReportRow Clone()
		{
            // Copies all fields, including nullable Quantity and inherited base fields, without
            // calling setters. The values here are immutable strings and value types, so a later
            // change to either row does not appear in the other.
            EnrollmentReportRow copy = (EnrollmentReportRow)this.MemberwiseClone();
			return copy;
		}
		#endregion


		#region [ Persistent Properties ]

		///<summary>
		/// There are no comments for IntervalId in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="IntervalId", Storage="_intervalId", DbType="int NOT NULL", CanBeNull=false)]
		public int IntervalId
		{
			get
			{
                return _intervalId;
			}
			set
			{
				if (_intervalId != value)
				{
					this.OnPropertyChanging("IntervalId");
					_intervalId = value;
					this.OnPropertyChanged("IntervalId");
				}
			}
		}
	    
		///<summary>
		/// There are no comments for IntervalName in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="IntervalName", Storage="_intervalName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string IntervalName
		{
			get
			{
                return _intervalName;
			}
			set
			{
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_intervalName != value)
				{
					this.OnPropertyChanging("IntervalName");
					_intervalName = value;
					this.OnPropertyChanged("IntervalName");
				}
			}
		}

		///<summary>
		/// There are no comments for IsIntervalFixed in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="IsIntervalFixed", Storage="_isIntervalFixed", DbType="tinyint NOT NULL", CanBeNull=false)]
		public bool IsIntervalFixed
		{
			get
			{
                return _isIntervalFixed;
			}
			// The bool property maps onto a tinyint NOT NULL column. Assigning the current value
			// fails the comparison and raises neither callback.
			set
			{
				if (_isIntervalFixed != value)
				{
					this.OnPropertyChanging("IsIntervalFixed");
					_isIntervalFixed = value;
					this.OnPropertyChanged("IsIntervalFixed");
				}
			}
		}

		///<summary>
		/// There are no comments for SecondsFromBaseline in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="SecondsFromBaseline", Storage="_secondsFromBaseline", DbType="bigint NOT NULL", CanBeNull=false)]
		public long SecondsFromBaseline
		{
			get
			{
                return _secondsFromBaseline;
			}
			set
			{
				// Holds a 64-bit count matching the bigint column. The setter applies no range
				// check, so negative values are stored like any other.
				if (_secondsFromBaseline != value)
				{
					this.OnPropertyChanging("SecondsFromBaseline");
					_secondsFromBaseline = value;
					this.OnPropertyChanged("SecondsFromBaseline");
				}
			}
		}
	    
		///<summary>
		/// There are no comments for MonthYear in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="MonthYear", Storage="_monthYear", DbType="nvarchar(8) NOT NULL", CanBeNull=false)]
		public string MonthYear
		{
			get
			{
                return _monthYear;
			}
			set
			{
                // MonthYear is the only nvarchar column in this row, while YearMonth below is
                // varchar(6). Both go through the same normalization before the comparison.
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_monthYear != value)
				{
					this.OnPropertyChanging("MonthYear");
					_monthYear = value;
					this.OnPropertyChanged("MonthYear");
				}
			}
		}
	    
		///<summary>
		/// There are no comments for YearMonth in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="YearMonth", Storage="_yearMonth", DbType="varchar(6)")]
		public string YearMonth
		{
			get
			{
                return _yearMonth;
			}
			set
			{
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_yearMonth != value)
				{
					this.OnPropertyChanging("YearMonth");
					_yearMonth = value;
					this.OnPropertyChanged("YearMonth");
				}
			}
		}

		///<summary>
		/// There are no comments for Quantity in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="Quantity", Storage="_quantity", DbType="int")]
		public int? Quantity
		{
			get
			{
                return _quantity;
			}
			set
			{
				// The nullable comparison is lifted. Null != null is false, so assigning null over
				// null does nothing. Null != 0 is true, so setting 0 over null raises both
				// callbacks and stores 0.
				if (_quantity != value)
				{
					this.OnPropertyChanging("Quantity");
					_quantity = value;
					this.OnPropertyChanged("Quantity");
				}
			}
		}

		#endregion
	
		private void UpdateChildrensPrimaryKey()
		{
		}


        /// <summary>
        /// Represents a public and static copy of all the property metadata for this class.
        /// </summary>
		public class ClassMetadata 
        {
            public static EnrollmentReportRow.ClassMetadata Instance
            {
                get { return _instance; }
            }

            /// <summary>
            /// Each entry mirrors its Column attribute. It is true where the column is NOT NULL. It
            /// carries the declared length for character columns (80 for IntervalName, 8 for
            /// MonthYear, 6 for YearMonth) and null for numeric and bool columns. Quantity is
            /// described with typeof(int) although the property is int?, and its false required
            /// flag carries the nullability.
            /// </summary>
            public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", true, null, typeof(int));
            public PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", true, 80, typeof(string));
            public PropertyMetadata IsIntervalFixed = new PropertyMetadata("IsIntervalFixed", true, null, typeof(bool));
            public PropertyMetadata SecondsFromBaseline = new PropertyMetadata("SecondsFromBaseline", true, null, typeof(long));
            public PropertyMetadata MonthYear = new PropertyMetadata("MonthYear", true, 8, typeof(string));
            public PropertyMetadata YearMonth = new PropertyMetadata("YearMonth", false, 6, typeof(string));
            public PropertyMetadata Quantity = new PropertyMetadata("Quantity", false, null, typeof(int));

            private ClassMetadata() {}
            
            /// <summary>
            /// Created once by the static initializer; the private constructor keeps other code
            /// from making a second instance.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();
        }
	}	
}
