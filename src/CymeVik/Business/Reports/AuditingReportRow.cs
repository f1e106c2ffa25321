/*
 * Holds one row of audit report data as a LINQ to SQL mapped entity derived from PersistenceBase.
 * Each property's Column attribute names its private field as Storage, so rows loaded from the
 * database fill the fields directly. Assignments in code go through setters that normalize strings
 * with StringUtils.TrimAndNullOutEmptyString and notify only on a real change. ClassMetadata
 * repeats the column list as PropertyMetadata entries held in one shared instance, which a row
 * exposes through Metadata.
 */
using System;
using System.Data.Linq.Mapping;

namespace CymeVik.Business.Reports {
	public class AuditingReportRow : CymeVik.Business.Core.PersistenceBase { 
        /// <summary>
        /// Gives every row the same ClassMetadata.Instance, and any value assigned here is
        /// discarded.
        /// </summary>
        public AuditingReportRow.ClassMetadata Metadata {
            get { return ClassMetadata.Instance; }
            set { }
		}

		/// <summary>
		/// Hands back the cached typeof(AuditingReportRow) held in _type, not the runtime type of
		/// the instance.
		/// </summary>
		public override Type GetEntityType() {
			return _type;
		}

        [System.Diagnostics.DebuggerStepThrough]
        public AuditingReportRow() {
		}

    	/// <summary>
    	/// Sets only IsModified to false; field values stay as they are, so earlier edits are
    	/// accepted, not reverted.
    	/// </summary>
    	public void Reset() {
            IsModified = false;
        }

        /// <summary>
        /// This is a shallow copy made by MemberwiseClone. The fields declared here are strings and
        /// value types, so later assignments on either copy leave the other's values for these
        /// fields unchanged.
        /// </summary>
        public AuditingReportRow Clone() {
            return (AuditingReportRow)MemberwiseClone();
        }


		private System.DateTime _actionDate;

		private string _actionDay;

		private string _actionTaken;

		private string _actionLoginName;

		private string _referenceId;

		private string _intervalName;

		private string _variableName;

		private string _oldValue;

		private string _newValue;

		private string _changeReason;


        /// <summary>
        /// NOT NULL DateTime: until it is set or loaded, a new row holds DateTime.MinValue, and the
        /// comparison below looks at Ticks only.
        /// </summary>
        [Column(Name="ActionDate", Storage="_actionDate", DbType="datetime NOT NULL", CanBeNull=false)]
		public System.DateTime ActionDate {
			get {
				return this._actionDate;
			}
			set {
				if ((this._actionDate != value)) {
					// OnPropertyChanging runs before the field is written and OnPropertyChanged
					// after it. Handlers of the first read the old value, and handlers of the
					// second read the new one.
					this.OnPropertyChanging("ActionDate");
					this._actionDate = value;
					this.OnPropertyChanged("ActionDate");
				}
			}
		}

        /// <summary>
        /// char(10) is a fixed-length SQL type, so values read from it can carry trailing padding.
        /// Because LINQ to SQL fills _actionDay through Storage, such values do not pass through
        /// this setter's normalization.
        /// </summary>
        [Column(Name="ActionDay", Storage="_actionDay", DbType="char(10)")]
		public string ActionDay {
			get {
				return this._actionDay;
			}
			set {
				// The comparison uses the normalized value, so an assignment that normalizes to
				// the current string leaves the row unchanged and raises no events.
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._actionDay != value)) {
					this.OnPropertyChanging("ActionDay");
					this._actionDay = value;
					this.OnPropertyChanged("ActionDay");
				}
			}
		}

        [Column(Name="ActionTaken", Storage="_actionTaken", DbType="varchar(8)")]
		public string ActionTaken {
			get {
				return this._actionTaken;
			}
			set {
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._actionTaken != value)) {
					this.OnPropertyChanging("ActionTaken");
					this._actionTaken = value;
					this.OnPropertyChanged("ActionTaken");
				}
			}
		}

        [Column(Name="ActionLoginName", Storage="_actionLoginName", DbType="varchar(105) NOT NULL", CanBeNull=false)]
		public string ActionLoginName {
			get {
				return this._actionLoginName;
			}
			set {
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._actionLoginName != value)) {
					this.OnPropertyChanging("ActionLoginName");
					this._actionLoginName = value;
					this.OnPropertyChanged("ActionLoginName");
				}
			}
		}

        /// <summary>
        /// Unlike ReferenceId on AdverseEventReportRow, which is NOT NULL varchar(105), this column
        /// is nullable varchar(80), and its metadata entry matches with false and 80.
        /// </summary>
        [Column(Name="ReferenceId", Storage="_referenceId", DbType="varchar(80)")]
		public string ReferenceId {
			get {
				return this._referenceId;
			}
			set {
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._referenceId != value)) {
					this.OnPropertyChanging("ReferenceId");
					this._referenceId = value;
					this.OnPropertyChanged("ReferenceId");
				}
			}
		}

        [Column(Name="IntervalName", Storage="_intervalName", DbType="varchar(93)")]
		public string IntervalName {
			get {
				return this._intervalName;
			}
			set {
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._intervalName != value)) {
					this.OnPropertyChanging("IntervalName");
					this._intervalName = value;
					this.OnPropertyChanged("IntervalName");
				}
			}
		}

        [Column(Name="VariableName", Storage="_variableName", DbType="varchar(80)")]
		public string VariableName {
			get {
				return this._variableName;
			}
			set {
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._variableName != value)) {
					this.OnPropertyChanging("VariableName");
					this._variableName = value;
					this.OnPropertyChanged("VariableName");
				}
			}
		}

        /// <summary>
        /// varchar(Max) has no fixed length, and ClassMetadata records both OldValue and NewValue
        /// with a length of 0.
        /// </summary>
        [Column(Name="OldValue", Storage="_oldValue", DbType="varchar(Max)")]
		public string OldValue {
			get {
				return this._oldValue;
			}
			set {
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._oldValue != value)) {
					this.OnPropertyChanging("OldValue");
					this._oldValue = value;
					this.OnPropertyChanged("OldValue");
				}
			}
		}

        [Column(Name="NewValue", Storage="_newValue", DbType="varchar(Max)")]
		public string NewValue {
			get {
				return this._newValue;
			}
			set {
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._newValue != value)) {
					this.OnPropertyChanging("NewValue");
					this._newValue = value;
					this.OnPropertyChanged("NewValue");
				}
			}
		}

        [Column(Name="ChangeReason", Storage="_changeReason", DbType="varchar(3000)")]
		public string ChangeReason {
			get {
				return this._changeReason;
			}
			set {
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._changeReason != value)) {
					this.OnPropertyChanging("ChangeReason");
					this._changeReason = value;
					this.OnPropertyChanged("ChangeReason");
				}
			}
        }

        private static readonly Type _type = typeof(AuditingReportRow);

        /// <summary>
        /// One shared instance, built by the static initializer and reached through Instance, so
        /// every row reads the same PropertyMetadata objects.
        /// </summary>
        public class ClassMetadata {

            public static ClassMetadata Instance {
                get { return _instance; }
            }

            /// <summary>
            /// The arguments mirror the Column attributes: the boolean is true only for the NOT
            /// NULL columns ActionDate and ActionLoginName, the number is the string length, and
            /// null is the length for the DateTime.
            /// </summary>
            public CymeVik.Common.Core.Entities.PropertyMetadata ActionDate =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("ActionDate", true, null, typeof(DateTime), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata ActionDay =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("ActionDay", false, 10, typeof(string), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata ActionTaken =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("ActionTaken", false, 8, typeof(string), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata ActionLoginName =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("ActionLoginName", true, 105, typeof(string), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata ReferenceId =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("ReferenceId", false, 80, typeof(string), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata IntervalName =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("IntervalName", false, 93, typeof(string), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata VariableName =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("VariableName", false, 80, typeof(string), false);

            /// <summary>
            /// This 0 stands for the varchar(Max) column, unlike the positive lengths given for the
            /// sized varchar and char columns.
            /// </summary>
            public CymeVik.Common.Core.Entities.PropertyMetadata OldValue =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("OldValue", false, 0, typeof(string), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata NewValue =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("NewValue", false, 0, typeof(string), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata ChangeReason =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("ChangeReason", false, 3000, typeof(string), false);


            private ClassMetadata() { }

            private static readonly ClassMetadata _instance =
                new ClassMetadata();
        }
	}
}
