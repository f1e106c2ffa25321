/*
 * Holds one data collection report row as a PersistenceBase entity mapped to LINQ to SQL columns.
 * Setters normalize strings with StringUtils.TrimAndNullOutEmptyString, compare against the stored
 * field, and only on a difference raise OnPropertyChanging, assign, then raise OnPropertyChanged.
 * Rows loaded by LINQ to SQL fill the fields named in each Column's Storage, bypassing the
 * setters. ClassMetadata gives the same four columns as PropertyMetadata from a single shared
 * instance.
 */
using System;
using System.Data.Linq.Mapping;

namespace CymeVik.Business.Reports {
	public class DataCollectionReportRow : CymeVik.Business.Core.PersistenceBase { 
        /// <summary>
        /// Returns the shared ClassMetadata.Instance, and setting this property does nothing.
        /// </summary>
        public DataCollectionReportRow.ClassMetadata Metadata {
            get { return ClassMetadata.Instance; }
            set { }
		}

		/// <summary>
		/// Returns _type, fixed as typeof(DataCollectionReportRow), whatever the runtime type.
		/// </summary>
		public override Type GetEntityType() {
			return _type;
		}

        [System.Diagnostics.DebuggerStepThrough]
        public DataCollectionReportRow() {
		}

    	/// <summary>
    	/// Only the inherited IsModified flag is cleared, and values are kept.
    	/// </summary>
    	public void Reset() {
            IsModified = false;
        }

        /// <summary>
        /// Shallow MemberwiseClone copy; the declared fields are strings and an int, so the two
        /// copies change independently.
        /// </summary>
        public DataCollectionReportRow Clone() {
            return (DataCollectionReportRow)MemberwiseClone();
        }


		private string _variableGroupType;

		private int _intervalId;

		private string _intervalName;

		private string _variableGroupName;


        [Column(Name="VariableGroupType", Storage="_variableGroupType", DbType="varchar(25) NOT NULL", CanBeNull=false)]
		public string VariableGroupType {
			get {
				return this._variableGroupType;
			}
			set {
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._variableGroupType != value)) {
					this.OnPropertyChanging("VariableGroupType");
					this._variableGroupType = value;
					this.OnPropertyChanged("VariableGroupType");
				}
			}
		}

        /// <summary>
        /// The only non-string column. It is an int NOT NULL, so a new row holds 0 until set or
        /// loaded, and assigning 0 to such a row raises no events.
        /// </summary>
        [Column(Name="IntervalId", Storage="_intervalId", DbType="int NOT NULL", CanBeNull=false)]
		public int IntervalId {
			get {
				return this._intervalId;
			}
			set {
				if ((this._intervalId != value)) {
					this.OnPropertyChanging("IntervalId");
					this._intervalId = value;
					this.OnPropertyChanged("IntervalId");
				}
			}
		}

        /// <summary>
        /// Nullable varchar(80) here. VariableGroupType and VariableGroupName are NOT NULL.
        /// </summary>
        [Column(Name="IntervalName", Storage="_intervalName", DbType="varchar(80)")]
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

        [Column(Name="VariableGroupName", Storage="_variableGroupName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string VariableGroupName {
			get {
				return this._variableGroupName;
			}
			set {
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._variableGroupName != value)) {
					this.OnPropertyChanging("VariableGroupName");
					this._variableGroupName = value;
					this.OnPropertyChanged("VariableGroupName");
				}
			}
        }

        private static readonly Type _type = typeof(DataCollectionReportRow);

        /// <summary>
        /// Single instance built by the static initializer. The boolean is true for the three NOT
        /// NULL columns, and the length is null for the int column.
        /// </summary>
        public class ClassMetadata {

            public static ClassMetadata Instance {
                get { return _instance; }
            }


            public CymeVik.Common.Core.Entities.PropertyMetadata VariableGroupType =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("VariableGroupType", true, 25, typeof(string), false);


            public CymeVik.Common.Core.Entities.PropertyMetadata IntervalId =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("IntervalId", true, null, typeof(int), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata IntervalName =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("IntervalName", false, 80, typeof(string), false);

            public CymeVik.Common.Core.Entities.PropertyMetadata VariableGroupName =
                 new CymeVik.Common.Core.Entities.PropertyMetadata("VariableGroupName", true, 80, typeof(string), false);


            private ClassMetadata() { }

            private static readonly ClassMetadata _instance =
                new ClassMetadata();
        }
	}
}
