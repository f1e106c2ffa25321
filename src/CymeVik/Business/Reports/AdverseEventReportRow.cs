/*
 * Holds one adverse event report row as a LINQ to SQL mapped entity built on PersistenceBase. Each
 * public property pairs a Column attribute with a private backing field. String setters first pass
 * the value through StringUtils.TrimAndNullOutEmptyString, and every setter raises
 * OnPropertyChanging and OnPropertyChanged only when the stored value differs. The nested
 * ClassMetadata singleton lists each column again as a PropertyMetadata entry, so callers can read
 * names, required flags and lengths without reflecting over the attributes. Reset and Clone
 * operate on a row after it has been filled.
 */
using System;
using System.Data.Linq.Mapping;

namespace CymeVik.Business.Reports {
	public class AdverseEventReportRow : CymeVik.Business.Core.PersistenceBase { 
        /// <summary>
        /// Always returns the one shared ClassMetadata.Instance, and the empty setter means
        /// assigning this property has no effect.
        /// </summary>
        public AdverseEventReportRow.ClassMetadata Metadata {
            get { return ClassMetadata.Instance; }
            set { }
		}

		/// <summary>
		/// Returns the static _type rather than calling GetType, so it reports
		/// AdverseEventReportRow for this class and for any subclass that does not override it
		/// again.
		/// </summary>
		public override Type GetEntityType() {
			return _type;
		}

        [System.Diagnostics.DebuggerStepThrough]
        public AdverseEventReportRow() {
		}

    	/// <summary>
    	/// Clears only the inherited IsModified flag and leaves every property value as it is. It
    	/// marks the current values as unchanged; it does not undo edits.
    	/// </summary>
    	public void Reset() {
            IsModified = false;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy. The fields declared here are immutable strings or
        /// value types, so setting a property on the clone never changes the original's value for
        /// these fields.
        /// </summary>
        public AdverseEventReportRow Clone() {
            return (AdverseEventReportRow)MemberwiseClone();
        }


		private string _referenceId;

		private string _seriousness;

		private string _causality;

		private bool _isResolved;

		private bool _isRequired;

		private bool _isEventExpected;

		private string _adverseEventName;

		private string _adverseEventDescription;

		private System.DateTime _beginDate;

		private System.Nullable<System.DateTime> _endDate;


        /// <summary>
        /// Storage names the backing field, so LINQ to SQL writes _referenceId directly when it
        /// loads a row. That skips this setter's normalization and notifications, which run only
        /// for assignments made in code.
        /// </summary>
        [Column(Name="ReferenceId", Storage="_referenceId", DbType="varchar(105) NOT NULL", CanBeNull=false)]
		public string ReferenceId {
			get {
				return this._referenceId;
			}
			set {
				// The value is normalized before the comparison, so an assignment whose normalized
				// form equals the stored string raises no events. String != is ordinal and
				// case-sensitive, so "ABC" replacing "abc" counts as a change.
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._referenceId != value)) {
					this.OnPropertyChanging("ReferenceId");
					this._referenceId = value;
					this.OnPropertyChanged("ReferenceId");
				}
			}
		}

        [Column(Name="Seriousness", Storage="_seriousness", DbType="varchar(30)")]
		public string Seriousness {
			get {
				return this._seriousness;
			}
			set {
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._seriousness != value)) {
					this.OnPropertyChanging("Seriousness");
					this._seriousness = value;
					this.OnPropertyChanged("Seriousness");
				}
			}
		}

        [Column(Name="Causality", Storage="_causality", DbType="varchar(18)")]
		public string Causality {
			get {
				return this._causality;
			}
			set {
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._causality != value)) {
					this.OnPropertyChanging("Causality");
					this._causality = value;
					this.OnPropertyChanged("Causality");
				}
			}
        }

        [Column(Name="IsResolved", Storage="_isResolved", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsResolved {
			get {
				return this._isResolved;
			}
			set {
				if ((this._isResolved != value)) {
					this.OnPropertyChanging("IsResolved");
					this._isResolved = value;
					this.OnPropertyChanged("IsResolved");
				}
			}
        }

        /// <summary>
        /// The property, the column, the notification name and ClassMetadata.isRequired all use
        /// this lower-case spelling, so any lookup by name has to match it exactly.
        /// </summary>
        [Column(Name="isRequired", Storage="_isRequired", DbType="bit NOT NULL", CanBeNull=false)]
		public bool isRequired {
			get {
				return this._isRequired;
			}
			set {
				if ((this._isRequired != value)) {
					this.OnPropertyChanging("isRequired");
					this._isRequired = value;
					this.OnPropertyChanged("isRequired");
				}
			}
        }

        [Column(Name="IsEventExpected", Storage="_isEventExpected", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsEventExpected {
			get {
				return this._isEventExpected;
			}
			set {
				if ((this._isEventExpected != value)) {
					this.OnPropertyChanging("IsEventExpected");
					this._isEventExpected = value;
					this.OnPropertyChanged("IsEventExpected");
				}
			}
        }

        [Column(Name="AdverseEventName", Storage="_adverseEventName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string AdverseEventName {
			get {
				return this._adverseEventName;
			}
			set {
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._adverseEventName != value)) {
					this.OnPropertyChanging("AdverseEventName");
					this._adverseEventName = value;
					this.OnPropertyChanged("AdverseEventName");
				}
			}
		}

        [Column(Name="AdverseEventDescription", Storage="_adverseEventDescription", DbType="varchar(2000)")]
		public string AdverseEventDescription {
			get {
				return this._adverseEventDescription;
			}
			set {
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._adverseEventDescription != value)) {
					this.OnPropertyChanging("AdverseEventDescription");
					this._adverseEventDescription = value;
					this.OnPropertyChanged("AdverseEventDescription");
				}
			}
		}

        /// <summary>
        /// A new row holds default(DateTime), which is DateTime.MinValue, until this is set or the
        /// row is loaded.
        /// </summary>
        [Column(Name="BeginDate", Storage="_beginDate", DbType="datetime NOT NULL", CanBeNull=false)]
		public System.DateTime BeginDate {
			get {
				return this._beginDate;
			}
			set {
				// DateTime inequality compares Ticks only and ignores Kind. Assigning a value with
				// the same ticks but a different Kind raises no events and keeps the stored Kind.
				if ((this._beginDate != value)) {
					this.OnPropertyChanging("BeginDate");
					this._beginDate = value;
					this.OnPropertyChanged("BeginDate");
				}
			}
		}

        [Column(Name="EndDate", Storage="_endDate", DbType="datetime")]
		public System.Nullable<System.DateTime> EndDate {
			get {
				return this._endDate;
			}
			set {
				// The comparison is lifted over Nullable<DateTime>. Null to null is no change,
				// null to a date or a date to null is a change, and two dates compare by ticks as
				// BeginDate does.
				if ((this._endDate != value)) {
					this.OnPropertyChanging("EndDate");
					this._endDate = value;
					this.OnPropertyChanged("EndDate");
				}
			}
        }

        private static readonly Type _type = typeof(AdverseEventReportRow);

        /// <summary>
        /// The private constructor and static _instance make this a single instance shared by every
        /// row, reached through Instance or a row's Metadata property.
        /// </summary>
        public class ClassMetadata {

            public static ClassMetadata Instance {
                get { return _instance; }
            }

            /// <summary>
            /// The boolean argument is true exactly where the Column is NOT NULL. The number is the
            /// varchar length (105 here), and the non-string entries pass null for the length.
            /// </summary>
            public CymeVik.Common.Core.Entities.PropertyMetadata ReferenceId =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("ReferenceId", true, 105, typeof(string), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata Seriousness =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("Seriousness", false, 30, typeof(string), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata Causality =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("Causality", false, 18, typeof(string), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata IsResolved =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("IsResolved", true, null, typeof(bool), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata isRequired =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("isRequired", true, null, typeof(bool), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata IsEventExpected =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("IsEventExpected", true, null, typeof(bool), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata AdverseEventName =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("AdverseEventName", true, 80, typeof(string), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata AdverseEventDescription =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("AdverseEventDescription", false, 2000, typeof(string), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata BeginDate =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("BeginDate", true, null, typeof(DateTime), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata EndDate =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("EndDate", false, null, typeof(DateTime), false);


            private ClassMetadata() { }

            /// <summary>
            /// The static initializer runs before first use of the class, so Instance never returns
            /// null.
            /// </summary>
            private static readonly ClassMetadata _instance =
                new ClassMetadata();
        }
	}
}
