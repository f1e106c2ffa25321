/*
 * Holds one data completion report row as a LINQ to SQL entity built on PersistenceBase. Each
 * property maps through a Column attribute whose Storage names its private field, so loaded rows
 * bypass the setters. Assignments in code normalize strings with
 * StringUtils.TrimAndNullOutEmptyString and raise OnPropertyChanging and OnPropertyChanged around
 * the write only on a real change. The nullable long and int columns keep null distinct from zero
 * all the way through. ClassMetadata lists the same eight columns as PropertyMetadata in one
 * shared instance.
 */
using System;
using System.Data.Linq.Mapping;

namespace CymeVik.Business.Reports {
	public class DataCompletionReportRow : CymeVik.Business.Core.PersistenceBase { 
        /// <summary>
        /// Always returns ClassMetadata.Instance; assignments to this property are ignored.
        /// </summary>
        public DataCompletionReportRow.ClassMetadata Metadata {
            get { return ClassMetadata.Instance; }
            set { }
		}

		/// <summary>
		/// Returns the cached typeof(DataCompletionReportRow) from _type, not GetType().
		/// </summary>
		public override Type GetEntityType() {
			return _type;
		}

        [System.Diagnostics.DebuggerStepThrough]
        public DataCompletionReportRow() {
		}

    	/// <summary>
    	/// Resets IsModified to false and leaves all values, so it accepts rather than reverts
    	/// edits.
    	/// </summary>
    	public void Reset() {
            IsModified = false;
        }

        /// <summary>
        /// Shallow copy via MemberwiseClone. The declared fields are strings and value types,
        /// including nullables, so editing the clone leaves the original's values for these fields
        /// alone.
        /// </summary>
        public DataCompletionReportRow Clone() {
            return (DataCompletionReportRow)MemberwiseClone();
        }


		private string _siteName;

		private string _referenceId;

		private string _intervalName;

		private int _isIntervalFixed;

		private System.Nullable<long> _secondsFromBaseline;

		private System.Nullable<int> _completeCount;
		
		private System.Nullable<int> _inCompleteCount;
		
		private System.Nullable<int> _unknownCount;


        [Column(Name="SiteName", Storage="_siteName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string SiteName {
			get {
				return this._siteName;
			}
			set {
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._siteName != value)) {
					this.OnPropertyChanging("SiteName");
					this._siteName = value;
					this.OnPropertyChanged("SiteName");
				}
			}
		}

        [Column(Name="ReferenceId", Storage="_referenceId", DbType="varchar(105) NOT NULL", CanBeNull=false)]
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

        [Column(Name="IntervalName", Storage="_intervalName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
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

        /// <summary>
        /// This is mapped as int NOT NULL, not bit, so it holds any int. Every value, not only 0
        /// and 1, is stored and compared as a number.
        /// </summary>
        [Column(Name="IsIntervalFixed", Storage="_isIntervalFixed", DbType="int NOT NULL", CanBeNull=false)]
		public int IsIntervalFixed {
			get {
				return this._isIntervalFixed;
			}
			set {
				if ((this._isIntervalFixed != value)) {
					this.OnPropertyChanging("IsIntervalFixed");
					this._isIntervalFixed = value;
					this.OnPropertyChanged("IsIntervalFixed");
				}
			}
		}

        /// <summary>
        /// bigint maps to long, and the Nullable wrapper lets a NULL column load as null rather
        /// than 0.
        /// </summary>
        [Column(Name="SecondsFromBaseline", Storage="_secondsFromBaseline", DbType="bigint")]
		public System.Nullable<long> SecondsFromBaseline {
			get {
				return this._secondsFromBaseline;
			}
			set {
				if ((this._secondsFromBaseline != value)) {
					this.OnPropertyChanging("SecondsFromBaseline");
					this._secondsFromBaseline = value;
					this.OnPropertyChanged("SecondsFromBaseline");
				}
			}
		}

        [Column(Name="CompleteCount", Storage="_completeCount", DbType="int")]
		public System.Nullable<int> CompleteCount {
			get {
				return this._completeCount;
			}
			set {
				// The lifted comparison treats null and 0 as different: with _completeCount null,
				// assigning 0 makes null != 0 true, so both events fire and the field becomes 0.
				if ((this._completeCount != value)) {
					this.OnPropertyChanging("CompleteCount");
					this._completeCount = value;
					this.OnPropertyChanged("CompleteCount");
				}
			}
        }

        [Column(Name="InCompleteCount", Storage="_inCompleteCount", DbType="int")]
		public System.Nullable<int> InCompleteCount {
			get {
				return this._inCompleteCount;
			}
			set {
				if ((this._inCompleteCount != value)) {
					this.OnPropertyChanging("InCompleteCount");
					this._inCompleteCount = value;
					this.OnPropertyChanged("InCompleteCount");
				}
			}
        }

        [Column(Name="UnknownCount", Storage="_unknownCount", DbType="int")]
		public System.Nullable<int> UnknownCount {
			get {
				return this._unknownCount;
			}
			set {
				if ((this._unknownCount != value)) {
					this.OnPropertyChanging("UnknownCount");
					this._unknownCount = value;
					this.OnPropertyChanged("UnknownCount");
				}
			}
        }

        private static readonly Type _type = typeof(DataCompletionReportRow);

        public class ClassMetadata {

            public static ClassMetadata Instance {
                get { return _instance; }
            }


            public CymeVik.Common.Core.Entities.PropertyMetadata SiteName =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("SiteName", true, 80, typeof(string), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata ReferenceId =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("ReferenceId", true, 105, typeof(string), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata IntervalName = 
                 new CymeVik.Common.Core.Entities.PropertyMetadata("IntervalName", true, 80, typeof(string), false);
            
            public CymeVik.Common.Core.Entities.PropertyMetadata IsIntervalFixed = 
                 new CymeVik.Common.Core.Entities.PropertyMetadata("IsIntervalFixed", true, null, typeof(int), false);

            /// <summary>
            /// The metadata type is plain long even though the property is Nullable&lt;long&gt;.
            /// Here that nullability shows only as the false flag, and the same pattern holds for
            /// the three count entries.
            /// </summary>
            public CymeVik.Common.Core.Entities.PropertyMetadata SecondsFromBaseline = 
                 new CymeVik.Common.Core.Entities.PropertyMetadata("SecondsFromBaseline", false, null, typeof(long), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata CompleteCount = 
                 new CymeVik.Common.Core.Entities.PropertyMetadata("CompleteCount", false, null, typeof(int), false);
            
            public CymeVik.Common.Core.Entities.PropertyMetadata InCompleteCount = 
                 new CymeVik.Common.Core.Entities.PropertyMetadata("InCompleteCount", false, null, typeof(int), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata UnknownCount = 
                 new CymeVik.Common.Core.Entities.PropertyMetadata("UnknownCount", false, null, typeof(int), false);
            

            private ClassMetadata() { }

            /// <summary>
            /// The static initializer runs before the first access, so Instance is never null and
            /// is shared by every row.
            /// </summary>
            private static readonly ClassMetadata _instance =
                new ClassMetadata();
        }
	}
}
