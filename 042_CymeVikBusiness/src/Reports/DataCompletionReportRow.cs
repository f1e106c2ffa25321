/*
 * Represents one row of a data completion report as a LINQ to SQL mapped entity built on
 * PersistenceBase. Each column has a backing field, a Column attribute that names that field as
 * its Storage, and a property whose setter calls OnPropertyChanging and OnPropertyChanged only
 * when the value really differs. String setters first pass the input through
 * StringUtils.TrimAndNullOutEmptyString, so both the comparison and the stored value use the
 * normalized text. One shared ClassMetadata instance describes each column's name, required flag,
 * length and type for code that works from metadata rather than attributes.
 */
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Reports
{

    public class DataCompletionReportRow : PersistenceBase
    {
        /// <summary>
        /// These fields are the Storage targets of the Column attributes, so LINQ to SQL writes
        /// loaded values straight into them and skips the setters' normalization and notifications.
        /// </summary>
        private string _siteName;
        private string _referenceId;
        private string _intervalName;
        private int _isIntervalFixed;
        private long? _secondsFromBaseline;
        private int? _completeCount;
        private int? _inCompleteCount;
        private int? _unknownCount;
        /// <summary>
        /// Returned by GetEntityType, so code holding a PersistenceBase reference gets this exact
        /// row type.
        /// </summary>
        private static readonly System.Type _type = typeof(DataCompletionReportRow);
        /// <summary>
        /// Always yields the shared singleton; the empty setter turns any assignment into a no-op.
        /// </summary>
        public ClassMetadata Metadata { get { return ClassMetadata.Instance; } set { } }
        public class ClassMetadata
        {
            public static ClassMetadata Instance { get { return _instance; } }
            /// <summary>
            /// Arguments are column name, required flag, maximum length and type; the flag is true
            /// exactly for the NOT NULL columns, and the length is 80 for the varchar(80) columns
            /// and null for numeric ones.
            /// </summary>
            public PropertyMetadata SiteName = new PropertyMetadata("SiteName", true, 80, typeof(string));
            public PropertyMetadata ReferenceId = new PropertyMetadata("ReferenceId", true, 80, typeof(string));
            public PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", true, 80, typeof(string));
            public PropertyMetadata IsIntervalFixed = new PropertyMetadata("IsIntervalFixed", true, null, typeof(int));
            /// <summary>
            /// Nullable columns record the underlying type, so the long? SecondsFromBaseline is
            /// described as typeof(long) with the flag false.
            /// </summary>
            public PropertyMetadata SecondsFromBaseline = new PropertyMetadata("SecondsFromBaseline", false, null, typeof(long));
            public PropertyMetadata CompleteCount = new PropertyMetadata("CompleteCount", false, null, typeof(int));
            public PropertyMetadata InCompleteCount = new PropertyMetadata("InCompleteCount", false, null, typeof(int));
            public PropertyMetadata UnknownCount = new PropertyMetadata("UnknownCount", false, null, typeof(int));
            private ClassMetadata() { }
            /// <summary>
            /// Created once by the static initializer; the private constructor keeps Instance the
            /// only copy.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();
        }
        public override System.Type GetEntityType() { return _type; }
        [global::System.Diagnostics.DebuggerStepThrough]
        public DataCompletionReportRow() { }
        /// <summary>
        /// Clears IsModified without touching any column value.
        /// </summary>
        public void Reset() { this.IsModified = false; }
        private void UpdateChildrensPrimaryKey() { }
        /// <summary>
        /// MemberwiseClone copies every field, PersistenceBase's included, into a new object; since
        /// this class holds only strings and value types, later edits to these fields on either row
        /// do not show in the other.
        /// </summary>
        public DataCompletionReportRow Clone() { DataCompletionReportRow c = (DataCompletionReportRow)this.MemberwiseClone(); return c; }
        [global::System.Data.Linq.Mapping.Column(Name = @"SiteName", Storage = "_siteName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string SiteName { get { return _siteName; } set { value = StringUtils.TrimAndNullOutEmptyString(value); if ((this._siteName != value)) { this.OnPropertyChanging("SiteName"); this._siteName = value; this.OnPropertyChanged("SiteName"); } } }
        [global::System.Data.Linq.Mapping.Column(Name = @"ReferenceId", Storage = "_referenceId", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string ReferenceId { get { return _referenceId; } set { value = StringUtils.TrimAndNullOutEmptyString(value); if ((this._referenceId != value)) { this.OnPropertyChanging("ReferenceId"); this._referenceId = value; this.OnPropertyChanged("ReferenceId"); } } }
        [global::System.Data.Linq.Mapping.Column(Name = @"IntervalName", Storage = "_intervalName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string IntervalName { get { return _intervalName; } set { value = StringUtils.TrimAndNullOutEmptyString(value); if ((this._intervalName != value)) { this.OnPropertyChanging("IntervalName"); this._intervalName = value; this.OnPropertyChanged("IntervalName"); } } }
        [global::System.Data.Linq.Mapping.Column(Name = @"IsIntervalFixed", Storage = "_isIntervalFixed", DbType = "int NOT NULL", CanBeNull = false)]
        public int IsIntervalFixed { get { return _isIntervalFixed; } set { if ((this._isIntervalFixed != value)) { this.OnPropertyChanging("IsIntervalFixed"); this._isIntervalFixed = value; this.OnPropertyChanged("IsIntervalFixed"); } } }
        /// <summary>
        /// Lifted != on long?: null to null counts as no change and raises nothing, while null to 0
        /// or 0 to null calls both notification methods.
        /// </summary>
        [global::System.Data.Linq.Mapping.Column(Name = @"SecondsFromBaseline", Storage = "_secondsFromBaseline", DbType = "bigint")]
        public long? SecondsFromBaseline { get { return _secondsFromBaseline; } set { if ((this._secondsFromBaseline != value)) { this.OnPropertyChanging("SecondsFromBaseline"); this._secondsFromBaseline = value; this.OnPropertyChanged("SecondsFromBaseline"); } } }
        [global::System.Data.Linq.Mapping.Column(Name = @"CompleteCount", Storage = "_completeCount", DbType = "int")]
        public int? CompleteCount { get { return _completeCount; } set { if ((this._completeCount != value)) { this.OnPropertyChanging("CompleteCount"); this._completeCount = value; this.OnPropertyChanged("CompleteCount"); } } }
        [global::System.Data.Linq.Mapping.Column(Name = @"InCompleteCount", Storage = "_inCompleteCount", DbType = "int")]
        public int? InCompleteCount { get { return _inCompleteCount; } set { if ((this._inCompleteCount != value)) { this.OnPropertyChanging("InCompleteCount"); this._inCompleteCount = value; this.OnPropertyChanged("InCompleteCount"); } } }
        [global::System.Data.Linq.Mapping.Column(Name = @"UnknownCount", Storage = "_unknownCount", DbType = "int")]
        public int? UnknownCount { get { return _unknownCount; } set { if ((this._unknownCount != value)) { this.OnPropertyChanging("UnknownCount"); this._unknownCount = value; this.OnPropertyChanged("UnknownCount"); } } }
    }
}
