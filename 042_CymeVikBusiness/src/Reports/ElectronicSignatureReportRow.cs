/*
 * Holds one row of the electronic signature report: a site, reference and interval name, an offset
 * in seconds from baseline, and complete, incomplete and unknown counts. LINQ to SQL Column
 * attributes map each value to a result column. A nested singleton holds per-property metadata,
 * exposed through Metadata. Each setter compares the incoming value with the stored field,
 * normalizing strings first. It raises changing and changed notifications through PersistenceBase
 * only on a real difference. Reset and Clone work on the base IsModified flag and a shallow field
 * copy.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Reports
{
    public class ElectronicSignatureReportRow : PersistenceBase
    {
        #region - Types -

        /// <summary>
        /// One shared instance, created by the static initializer; the private constructor leaves
        /// Instance as the only way in.
        /// </summary>
        public class ClassMetadata
        {
            #region - Singleton -

            private static readonly ClassMetadata _instance = new ClassMetadata();

            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            private ClassMetadata()
            {
            }

            #endregion

            #region - Properties -

            /// <summary>
            /// The second argument is true exactly where the mapped column is NOT NULL, and the
            /// third matches its varchar length or is null for numeric columns; keep these in step
            /// with the Column attributes below.
            /// </summary>
            public PropertyMetadata SiteName = new PropertyMetadata("SiteName", true, 80, typeof(string));
            public PropertyMetadata ReferenceId = new PropertyMetadata("ReferenceId", true, 80, typeof(string));
            public PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", true, 80, typeof(string));
            public PropertyMetadata SecondsFromBaseline = new PropertyMetadata("SecondsFromBaseline", false, null, typeof(long));
            public PropertyMetadata CompleteCount = new PropertyMetadata("CompleteCount", false, null, typeof(int));
            public PropertyMetadata InCompleteCount = new PropertyMetadata("InCompleteCount", false, null, typeof(int));
            public PropertyMetadata UnknownCount = new PropertyMetadata("UnknownCount", false, null, typeof(int));

            #endregion
        }

        #endregion

        #region - Fields -

        private String _siteName;
        private String _referenceId;
        private String _intervalName;
        private Nullable<Int64> _secondsFromBaseline;
        private Nullable<Int32> _completeCount;
        private Nullable<Int32> _inCompleteCount;
        private Nullable<Int32> _unknownCount;

        #endregion

        #region - Public Properties -

        /// <summary>
        /// Always returns the shared singleton; the empty setter discards any assignment.
        /// </summary>
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
            set { }
        }

        #endregion

        [DebuggerStepThrough]
        public ElectronicSignatureReportRow()
        {
        }

        /// <summary>
        /// Returns the cached typeof result held in _type.
        /// </summary>
        public override Type GetEntityType()
        {
            return _type;
        }

        public void Reset()
        {
            // Only clears the modified flag; property values stay as they are.
            IsModified = false;
        }

        public ElectronicSignatureReportRow Clone()
        {
            // MemberwiseClone copies every field shallowly, base-class state such as IsModified
            // included; this class's own fields are all strings or value types, so setting a
            // property on the clone leaves the original unchanged.
            var clonedProject = (ElectronicSignatureReportRow)MemberwiseClone();
            return clonedProject;
        }

        #region - Column Mappings -

        /// <summary>
        /// Storage names the backing field, so LINQ to SQL fills _siteName directly when loading
        /// rows and skips this setter's normalization and notifications.
        /// </summary>
        [Column(Name = "SiteName", Storage = "_siteName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public String SiteName
        {
            get { return _siteName; }
            set
            {
                // Normalized before the comparison, so only a value that still differs after
                // StringUtils.TrimAndNullOutEmptyString raises notifications.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_siteName != value)
                {
                    // Changing is raised before the field is written and changed after, so
                    // listeners see the old value first and the new one second.
                    OnPropertyChanging("SiteName");
                    _siteName = value;
                    OnPropertyChanged("SiteName");
                }
            }
        }

        [Column(Name = "ReferenceId", Storage = "_referenceId", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public String ReferenceId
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

        [Column(Name = "IntervalName", Storage = "_intervalName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public String IntervalName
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

        [Column(Name = "SecondsFromBaseline", Storage = "_secondsFromBaseline", DbType = "bigint", CanBeNull = true)]
        public Nullable<Int64> SecondsFromBaseline
        {
            get { return _secondsFromBaseline; }
            set
            {
                // Lifted comparison on Nullable<Int64>: null to null is no change, but null to 0
                // counts as one and raises both notifications.
                if (_secondsFromBaseline != value)
                {
                    OnPropertyChanging("SecondsFromBaseline");
                    _secondsFromBaseline = value;
                    OnPropertyChanged("SecondsFromBaseline");
                }
            }
        }

        [Column(Name = "CompleteCount", Storage = "_completeCount", DbType = "int", CanBeNull = true)]
        public Nullable<Int32> CompleteCount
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

        [Column(Name = "InCompleteCount", Storage = "_inCompleteCount", DbType = "int", CanBeNull = true)]
        public Nullable<Int32> InCompleteCount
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

        [Column(Name = "UnknownCount", Storage = "_unknownCount", DbType = "int", CanBeNull = true)]
        public Nullable<Int32> UnknownCount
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

        #region - Private Methods -

        private void UpdateChildrensPrimaryKey()
        {}

        #endregion

        #region - Fields -

        /// <summary>
        /// Static readonly, so every GetEntityType call returns the same Type object.
        /// </summary>
        private static readonly Type _type = typeof(ElectronicSignatureReportRow);

        #endregion
    }
}
