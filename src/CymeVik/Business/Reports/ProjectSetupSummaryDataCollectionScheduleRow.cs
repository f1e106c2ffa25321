/*
 * Maps one row of the project setup summary's data collection schedule: page number, optional
 * variable group name, interval name and an inclusion value. Setters compare each value with its
 * backing field, text after passing it through StringUtils. Only on a difference do they call
 * OnPropertyChanging, assign, then call OnPropertyChanged. Column Storage settings let LINQ to SQL
 * fill the fields without the setters, and ClassMetadata repeats the column facts.
 */
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace CymeVik.Business.Reports
{
    public class ProjectSetupSummaryDataCollectionScheduleRow : PersistenceBase
    {
        private static readonly Type _type = typeof(ProjectSetupSummaryDataCollectionScheduleRow);

        public ClassMetadata Metadata { get { return ClassMetadata.Instance; } set { } }
        public override Type GetEntityType() { return _type; }

        #region Constructors/Destructors

        [DebuggerStepThrough]
        public ProjectSetupSummaryDataCollectionScheduleRow() { }

        #endregion

        #region Methods

        /// <summary>
        /// Resets the modified flag while leaving every value in place.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }

        /// <summary>
        /// MemberwiseClone copies all fields. They are ints and strings, so the copy shares no
        /// changeable state with the original.
        /// </summary>
        public ProjectSetupSummaryDataCollectionScheduleRow Clone()
        {
            return (ProjectSetupSummaryDataCollectionScheduleRow)MemberwiseClone();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// This is a NOT NULL int, so the property starts at 0 on a new row.
        /// </summary>
        private int _pageNumber;
        [Column(Name = "PageNumber", Storage = "_pageNumber", DbType = "int NOT NULL", CanBeNull = false)]
        public int PageNumber
        {
            get { return _pageNumber; }
            set
            {
                if (_pageNumber != value)
                {
                    OnPropertyChanging("PageNumber");
                    _pageNumber = value;
                    OnPropertyChanged("PageNumber");
                }
            }
        }

        private string _variableGroupName;
        /// <summary>
        /// This is the only nullable column in this row; it lacks NOT NULL and CanBeNull=false, so
        /// a database NULL stays null.
        /// </summary>
        [Column(Name = "VariableGroupName", Storage = "_variableGroupName", DbType = "varchar(80)")]
        public string VariableGroupName
        {
            get { return _variableGroupName; }
            set
            {
                // The value is passed through StringUtils before the comparison, so only a real
                // difference triggers the notification calls.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_variableGroupName != value)
                {
                    OnPropertyChanging("VariableGroupName");
                    _variableGroupName = value;
                    OnPropertyChanged("VariableGroupName");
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
        /// Kept as an int, not a bool. Any int is accepted, and the setter only checks it for
        /// change.
        /// </summary>
        private int _isIncluded;
        [Column(Name = "IsIncluded", Storage = "_isIncluded", DbType = "int NOT NULL", CanBeNull = false)]
        public int IsIncluded
        {
            get { return _isIncluded; }
            set
            {
                if (_isIncluded != value)
                {
                    OnPropertyChanging("IsIncluded");
                    _isIncluded = value;
                    OnPropertyChanged("IsIncluded");
                }
            }
        }
        #endregion

        #region ClassMetadata Class

        #region ClassMetadata Class

        /// <summary>
        /// Shared, lazily created singleton: the static constructor delays the initializer until
        /// first use, and it runs once.
        /// </summary>
        public class ClassMetadata
        {
            public static ClassMetadata Instance { get { return _instance; } }
            //-- static constructor for instance of ClassMetadata
            static ClassMetadata() { }
            private ClassMetadata() { }
            private static readonly ClassMetadata _instance = new ClassMetadata();
            public PropertyMetadata PageNumber = new PropertyMetadata("PageNumber", true, null, typeof(int), false);
            /// <summary>
            /// The boolean is false here and true for the other three entries, matching which
            /// columns are NOT NULL; text columns carry their varchar length.
            /// </summary>
            public PropertyMetadata VariableGroupName = new PropertyMetadata("VariableGroupName", false, 80, typeof(string), false);
            public PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", true, 80, typeof(string), false);
            public PropertyMetadata IsIncluded = new PropertyMetadata("IsIncluded", true, null, typeof(int), false);
        }

        #endregion

        #endregion
    }
}
