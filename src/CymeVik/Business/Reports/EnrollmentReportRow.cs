/*
 * Holds one row of an enrollment report: interval id, name and fixed flag, a seconds offset, two
 * short period strings and an optional quantity. Every setter follows one pattern. Text is first
 * passed through StringUtils, then compared with the backing field, and only on a difference are
 * OnPropertyChanging, the assignment and OnPropertyChanged called in that order. The Column
 * attributes use Storage, so LINQ to SQL writes the backing fields directly when materialising
 * rows, bypassing the setters. ClassMetadata gives the same column facts as a single shared
 * object.
 */
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace CymeVik.Business.Reports
{
    public class EnrollmentReportRow : PersistenceBase
    {
        private static readonly Type _type = typeof(EnrollmentReportRow);

        /// <summary>
        /// Returns the one shared metadata object. Assignments are discarded by the empty setter.
        /// </summary>
        public ClassMetadata Metadata { get { return ClassMetadata.Instance; } set { } }
        public override Type GetEntityType() { return _type; }

        #region Constructors/Destructors

        [DebuggerStepThrough]
        public EnrollmentReportRow() { }

        #endregion

        #region Methods

        /// <summary>
        /// Marks the row as unmodified without changing any value or raising notifications.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }

        /// <summary>
        /// Shallow copy of all instance fields, base state included. Every field here is a value
        /// type or a string, so the copy is independent of the original.
        /// </summary>
        public EnrollmentReportRow Clone()
        {
            return (EnrollmentReportRow)MemberwiseClone();
        }

        #endregion

        #region Public Properties

        private int _intervalId;
        /// <summary>
        /// This is a NOT NULL int, so the property is a plain int that starts at 0 on a new row
        /// until assigned.
        /// </summary>
        [Column(Name = "IntervalId", Storage = "_intervalId", DbType = "int NOT NULL", CanBeNull = false)]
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

        private string _intervalName;
        [Column(Name = "IntervalName", Storage = "_intervalName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string IntervalName
        {
            get { return _intervalName; }
            set
            {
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
        /// This flag is kept as an int column, not as bit. The setter accepts any int, and only a
        /// different value raises notifications.
        /// </summary>
        private int _isIntervalFixed;
        [Column(Name = "IsIntervalFixed", Storage = "_isIntervalFixed", DbType = "int NOT NULL", CanBeNull = false)]
        public int IsIntervalFixed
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

        private long _secondsFromBaseline;
        /// <summary>
        /// This is NOT NULL here, so it is a plain long defaulting to 0. The electronic-signature
        /// row declares the same column name as nullable.
        /// </summary>
        [Column(Name = "SecondsFromBaseline", Storage = "_secondsFromBaseline", DbType = "bigint NOT NULL", CanBeNull = false)]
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

        private string _monthYear;
        [Column(Name = "MonthYear", Storage = "_monthYear", DbType = "varchar(8) NOT NULL", CanBeNull = false)]
        public string MonthYear
        {
            get { return _monthYear; }
            set
            {
                // The value is passed through StringUtils first. An assignment that comes out
                // equal to the stored text changes nothing.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_monthYear != value)
                {
                    OnPropertyChanging("MonthYear");
                    _monthYear = value;
                    OnPropertyChanged("MonthYear");
                }
            }
        }

        private string _yearMonth;
        /// <summary>
        /// This is the only text column in this row that may be NULL: it has no NOT NULL and no
        /// CanBeNull=false, and its metadata flag is false. Its length is 6, against 8 for
        /// MonthYear.
        /// </summary>
        [Column(Name = "YearMonth", Storage = "_yearMonth", DbType = "varchar(6)")]
        public string YearMonth
        {
            get { return _yearMonth; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_yearMonth != value)
                {
                    OnPropertyChanging("YearMonth");
                    _yearMonth = value;
                    OnPropertyChanged("YearMonth");
                }
            }
        }

        private Nullable<int> _quantity;
        [Column(Name = "Quantity", Storage = "_quantity", DbType = "int")]
        public Nullable<int> Quantity
        {
            get { return _quantity; }
            set
            {
                // The nullable comparison treats null and null as equal and null against any
                // number as a change.
                if (_quantity != value)
                {
                    OnPropertyChanging("Quantity");
                    _quantity = value;
                    OnPropertyChanged("Quantity");
                }
            }
        }
        #endregion

        #region ClassMetadata Class

        #region ClassMetadata Class

        /// <summary>
        /// Singleton with a private constructor. Instance is the only way to reach it, and its
        /// static initializer runs once.
        /// </summary>
        public class ClassMetadata
        {
            public static ClassMetadata Instance { get { return _instance; } }
            //-- static constructor for instance of ClassMetadata
            static ClassMetadata() { }
            private ClassMetadata() { }
            private static readonly ClassMetadata _instance = new ClassMetadata();
            /// <summary>
            /// The boolean is true exactly for the NOT NULL columns, and the number is the varchar
            /// length or null for non-text columns. This must match the Column attributes above.
            /// </summary>
            public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", true, null, typeof(int), false);
            public PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", true, 80, typeof(string), false);
            public PropertyMetadata IsIntervalFixed = new PropertyMetadata("IsIntervalFixed", true, null, typeof(int), false);
            public PropertyMetadata SecondsFromBaseline = new PropertyMetadata("SecondsFromBaseline", true, null, typeof(long), false);
            public PropertyMetadata MonthYear = new PropertyMetadata("MonthYear", true, 8, typeof(string), false);
            public PropertyMetadata YearMonth = new PropertyMetadata("YearMonth", false, 6, typeof(string), false);
            public PropertyMetadata Quantity = new PropertyMetadata("Quantity", false, null, typeof(int), false);
        }

        #endregion

        #endregion
    }
}
