/*
 * Maps one row of the follow-up status report that pairs an output interval group id with its
 * name. Both setters call OnPropertyChanging and OnPropertyChanged only when the value really
 * changes, and the name is compared after being passed through StringUtils. Storage on each Column
 * lets LINQ to SQL fill the fields directly. ClassMetadata mirrors the two columns.
 */
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace CymeVik.Business.Reports
{
    public class FollowUpStatusReportOutputIntervalGroupDataRow : PersistenceBase
    {
        private static readonly Type _type = typeof(FollowUpStatusReportOutputIntervalGroupDataRow);

        public ClassMetadata Metadata { get { return ClassMetadata.Instance; } set { } }
        public override Type GetEntityType() { return _type; }

        #region Constructors/Destructors

        [DebuggerStepThrough]
        public FollowUpStatusReportOutputIntervalGroupDataRow() { }

        #endregion

        #region Methods

        /// <summary>
        /// Clears the modified flag only. Values and notifications are untouched.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }

        /// <summary>
        /// Shallow copy: an int and a string are copied, so the clone can be edited independently.
        /// </summary>
        public FollowUpStatusReportOutputIntervalGroupDataRow Clone()
        {
            return (FollowUpStatusReportOutputIntervalGroupDataRow)MemberwiseClone();
        }

        #endregion

        #region Public Properties

        private int _outputIntervalGroupId;
        [Column(Name = "OutputIntervalGroupId", Storage = "_outputIntervalGroupId", DbType = "int NOT NULL", CanBeNull = false)]
        public int OutputIntervalGroupId
        {
            get { return _outputIntervalGroupId; }
            set
            {
                // A new row holds 0 here until assigned, because the column is a non-nullable int.
                if (_outputIntervalGroupId != value)
                {
                    OnPropertyChanging("OutputIntervalGroupId");
                    _outputIntervalGroupId = value;
                    OnPropertyChanged("OutputIntervalGroupId");
                }
            }
        }

        private string _intervalGroupName;
        [Column(Name = "IntervalGroupName", Storage = "_intervalGroupName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string IntervalGroupName
        {
            get { return _intervalGroupName; }
            set
            {
                // The text is passed through StringUtils before the comparison, so re-assigning
                // text that comes out the same raises nothing.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_intervalGroupName != value)
                {
                    OnPropertyChanging("IntervalGroupName");
                    _intervalGroupName = value;
                    OnPropertyChanged("IntervalGroupName");
                }
            }
        }
        #endregion

        #region ClassMetadata Class

        #region ClassMetadata Class

        public class ClassMetadata
        {
            public static ClassMetadata Instance { get { return _instance; } }
            //-- static constructor for instance of ClassMetadata
            static ClassMetadata() { }
            private ClassMetadata() { }
            private static readonly ClassMetadata _instance = new ClassMetadata();
            /// <summary>
            /// Both entries are marked true, matching the NOT NULL columns; the name carries length
            /// 80 and the id carries null.
            /// </summary>
            public PropertyMetadata OutputIntervalGroupId = new PropertyMetadata("OutputIntervalGroupId", true, null, typeof(int), false);
            public PropertyMetadata IntervalGroupName = new PropertyMetadata("IntervalGroupName", true, 80, typeof(string), false);
        }

        #endregion

        #endregion
    }
}
