/*
 * Holds one row of an electronic-signature report as a mapped entity: site, reference and interval
 * names, an optional seconds offset and three optional counts. Each setter compares the incoming
 * value with its backing field. Only when they differ does it call OnPropertyChanging, assign the
 * value, then call OnPropertyChanged, so repeating the same value raises nothing. Every Column
 * attribute names its backing field as Storage, so LINQ to SQL fills the fields directly when
 * reading rows and skips these setters. ClassMetadata repeats the column facts as one shared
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
    /// <summary>
    /// Takes IsModified, GetEntityType and the change-notification calls from PersistenceBase, and
    /// adds only the mapped columns and their metadata.
    /// </summary>
    public class ElectronicSignatureReportRow : PersistenceBase
    {
        private static readonly Type _type = typeof(ElectronicSignatureReportRow);

        /// <summary>
        /// Always returns the shared ClassMetadata instance. The setter is empty, so assigning to
        /// this property is silently ignored.
        /// </summary>
        public ClassMetadata Metadata { get { return ClassMetadata.Instance; } set { } }
        public override Type GetEntityType() { return _type; }

        #region Constructors/Destructors

        [DebuggerStepThrough]
        public ElectronicSignatureReportRow() { }

        #endregion

        #region Methods

        /// <summary>
        /// Clears only the modified flag. Property values stay as they are, and no change
        /// notification is raised.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }

        /// <summary>
        /// MemberwiseClone copies every instance field, including the base class's state. Each
        /// field here is a string, long, int or a nullable of these, so the copy's properties can
        /// be changed without touching the original.
        /// </summary>
        public ElectronicSignatureReportRow Clone()
        {
            return (ElectronicSignatureReportRow)MemberwiseClone();
        }

        #endregion

        #region Public Properties

        private string _siteName;
        [Column(Name = "SiteName", Storage = "_siteName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string SiteName
        {
            get { return _siteName; }
            set
            {
                // The value is passed through StringUtils before the comparison. An assignment
                // whose result equals the stored text therefore raises no notifications.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_siteName != value)
                {
                    OnPropertyChanging("SiteName");
                    _siteName = value;
                    OnPropertyChanged("SiteName");
                }
            }
        }

        private string _referenceId;
        [Column(Name = "ReferenceId", Storage = "_referenceId", DbType = "varchar(105) NOT NULL", CanBeNull = false)]
        public string ReferenceId
        {
            get { return _referenceId; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_referenceId != value)
                {
                    OnPropertyChanging("ReferenceId");
                    _referenceId = value;
                    OnPropertyChanged("ReferenceId");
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

        private Nullable<long> _secondsFromBaseline;
        /// <summary>
        /// Unlike the three text columns, this one is not NOT NULL. A database NULL becomes a
        /// Nullable&lt;long&gt; with no value.
        /// </summary>
        [Column(Name = "SecondsFromBaseline", Storage = "_secondsFromBaseline", DbType = "bigint")]
        public Nullable<long> SecondsFromBaseline
        {
            get { return _secondsFromBaseline; }
            set
            {
                // The comparison is lifted to nullables: two nulls are equal, while null against a
                // number counts as different. Setting 0 to null, or null to 0, therefore still
                // notifies.
                if (_secondsFromBaseline != value)
                {
                    OnPropertyChanging("SecondsFromBaseline");
                    _secondsFromBaseline = value;
                    OnPropertyChanged("SecondsFromBaseline");
                }
            }
        }

        private Nullable<int> _completeCount;
        [Column(Name = "CompleteCount", Storage = "_completeCount", DbType = "int")]
        public Nullable<int> CompleteCount
        {
            get { return _completeCount; }
            set
            {
                if (_completeCount != value)
                {
                    OnPropertyChanging("CompleteCount");
                    _completeCount = value;
                    OnPropertyChanged("CompleteCount");
                }
            }
        }

        private Nullable<int> _inCompleteCount;
        [Column(Name = "InCompleteCount", Storage = "_inCompleteCount", DbType = "int")]
        public Nullable<int> InCompleteCount
        {
            get { return _inCompleteCount; }
            set
            {
                if (_inCompleteCount != value)
                {
                    OnPropertyChanging("InCompleteCount");
                    _inCompleteCount = value;
                    OnPropertyChanged("InCompleteCount");
                }
            }
        }

        private Nullable<int> _unknownCount;
        [Column(Name = "UnknownCount", Storage = "_unknownCount", DbType = "int")]
        public Nullable<int> UnknownCount
        {
            get { return _unknownCount; }
            set
            {
                if (_unknownCount != value)
                {
                    OnPropertyChanging("UnknownCount");
                    _unknownCount = value;
                    OnPropertyChanged("UnknownCount");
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
            /// <summary>
            /// Because there is an explicit static constructor above, this initializer runs once,
            /// on first use of ClassMetadata, so Instance always has a value.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();
            /// <summary>
            /// These arguments track the Column attributes. The boolean is true exactly for the NOT
            /// NULL columns, the number is the varchar length, and non-text columns pass null. Keep
            /// both in step when a column changes.
            /// </summary>
            public PropertyMetadata SiteName = new PropertyMetadata("SiteName", true, 80, typeof(string), false);
            public PropertyMetadata ReferenceId = new PropertyMetadata("ReferenceId", true, 105, typeof(string), false);
            public PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", true, 80, typeof(string), false);
            public PropertyMetadata SecondsFromBaseline = new PropertyMetadata("SecondsFromBaseline", false, null, typeof(long), false);
            public PropertyMetadata CompleteCount = new PropertyMetadata("CompleteCount", false, null, typeof(int), false);
            public PropertyMetadata InCompleteCount = new PropertyMetadata("InCompleteCount", false, null, typeof(int), false);
            public PropertyMetadata UnknownCount = new PropertyMetadata("UnknownCount", false, null, typeof(int), false);
        }

        #endregion

        #endregion
    }
}
