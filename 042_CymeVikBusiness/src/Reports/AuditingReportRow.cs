/*
 * Holds one row of an auditing report as a LINQ to SQL mapped entity. Each persistent property is
 * bound to a named column and a private storage field. A nested singleton repeats the same column
 * facts as PropertyMetadata, for code that works from metadata instead of attributes. String
 * setters pass input through StringUtils.TrimAndNullOutEmptyString; every setter then compares
 * against the stored field and, only on a real difference, calls the inherited OnPropertyChanging,
 * assigns, and calls OnPropertyChanged. Reset clears the inherited IsModified flag without
 * touching values, and Clone returns a field-by-field copy.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Data;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Reports
{		
	///<summary>
	/// There are no comments for AuditingReportRow in the schema.
	///</summary>
	public class AuditingReportRow : PersistenceBase
	{
        /// <summary>
        /// Backing fields named by each Column attribute's Storage setting. LINQ to SQL writes
        /// loaded values straight into them and bypasses the property setters, so database values
        /// skip the string normalization and raise no change callbacks.
        /// </summary>
        private DateTime _actionDate;
        private string _actionDay;
        private string _actionTaken;
        private string _actionLoginName;
        private string _referenceId;
        private string _intervalName;
        private string _variableName;
        private string _oldValue;
        private string _newValue;
        private string _changeReason;


        #region Custom Properties
        
        /// <summary>
        /// Always yields the shared ClassMetadata instance. The setter body is empty, so an
        /// assignment here is discarded and the next read still returns the singleton.
        /// </summary>
        public AuditingReportRow.ClassMetadata Metadata
		{
			get { return AuditingReportRow.ClassMetadata.Instance; }
			set {}
		}

		public override Type GetEntityType()
		{
			return _type;
		}

		private static readonly Type _type = typeof(AuditingReportRow);

		#endregion


		#region [ Constructors ]
		
		[System.Diagnostics.DebuggerStepThrough]
		public AuditingReportRow() {}

        /// <summary>
        /// Reset the isModified flag, but not the values.
        /// </summary>
        public void Reset()
        {
            this.IsModified = false;
        }

		public AuditingReportRow Clone()
		{
            // MemberwiseClone copies every instance field, inherited ones included, without
            // running the constructor or any setter, so no change callbacks fire. The strings and
            // DateTime held here are immutable, so an edit to one row never shows in the other.
            // Any reference-typed field inherited from PersistenceBase ends up shared by both
            // objects.
            AuditingReportRow copy = (AuditingReportRow)this.MemberwiseClone();
			return copy;
		}
		#endregion


		#region [ Persistent Properties ]

		///<summary>
		/// There are no comments for ActionDate in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="ActionDate", Storage="_actionDate", DbType="datetime NOT NULL", CanBeNull=false)]
		public DateTime ActionDate
		{
			get
			{
                return _actionDate;
			}
			set
			{
				// DateTime is compared by value, so re-assigning the same instant does nothing.
				// When a change does occur, the field still holds the old value while
				// OnPropertyChanging runs and already holds the new one when OnPropertyChanged
				// runs.
				if (_actionDate != value)
				{
					this.OnPropertyChanging("ActionDate");
					_actionDate = value;
					this.OnPropertyChanged("ActionDate");
				}
			}
		}
	    
		///<summary>
		/// There are no comments for ActionDay in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="ActionDay", Storage="_actionDay", DbType="char(10)")]
		public string ActionDay
		{
			get
			{
                return _actionDay;
			}
			set
			{
                // char(10) is a fixed-width type, so the database pads shorter values with
                // trailing spaces. A value set through this property is normalized first, but one
                // loaded through the storage field keeps whatever the column returned. Because
                // normalization happens before the comparison, an input that the helper maps to
                // the current stored value counts as no change.
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_actionDay != value)
				{
					this.OnPropertyChanging("ActionDay");
					_actionDay = value;
					this.OnPropertyChanged("ActionDay");
				}
			}
		}
	    
		///<summary>
		/// There are no comments for ActionTaken in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="ActionTaken", Storage="_actionTaken", DbType="varchar(8)")]
		public string ActionTaken
		{
			get
			{
                return _actionTaken;
			}
			set
			{
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_actionTaken != value)
				{
					this.OnPropertyChanging("ActionTaken");
					_actionTaken = value;
					this.OnPropertyChanged("ActionTaken");
				}
			}
		}
	    
		///<summary>
		/// There are no comments for ActionLoginName in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="ActionLoginName", Storage="_actionLoginName", DbType="varchar(55) NOT NULL", CanBeNull=false)]
		public string ActionLoginName
		{
			get
			{
                return _actionLoginName;
			}
			set
			{
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_actionLoginName != value)
				{
					this.OnPropertyChanging("ActionLoginName");
					_actionLoginName = value;
					this.OnPropertyChanged("ActionLoginName");
				}
			}
		}
	    
		///<summary>
		/// There are no comments for ReferenceId in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="ReferenceId", Storage="_referenceId", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string ReferenceId
		{
			get
			{
                return _referenceId;
			}
			set
			{
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_referenceId != value)
				{
					this.OnPropertyChanging("ReferenceId");
					_referenceId = value;
					this.OnPropertyChanged("ReferenceId");
				}
			}
		}

		/// <summary>
		/// The DbType has no NOT NULL clause and CanBeNull keeps its default, so null is a valid
		/// value for this varchar(93) column.
		/// </summary>
		[global::System.Data.Linq.Mapping.Column(Name="IntervalName", Storage="_intervalName", DbType="varchar(93)")]
		public string IntervalName
		{
			get
			{
                return _intervalName;
			}
			set
			{
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_intervalName != value)
				{
					this.OnPropertyChanging("IntervalName");
					_intervalName = value;
					this.OnPropertyChanged("IntervalName");
				}
			}
		}
	    
		///<summary>
		/// There are no comments for VariableName in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="VariableName", Storage="_variableName", DbType="varchar(80)")]
		public string VariableName
		{
			get
			{
                return _variableName;
			}
			set
			{
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_variableName != value)
				{
					this.OnPropertyChanging("VariableName");
					_variableName = value;
					this.OnPropertyChanged("VariableName");
				}
			}
		}
	    
		///<summary>
		/// There are no comments for OldValue in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="OldValue", Storage="_oldValue", DbType="varchar(256)")]
		public string OldValue
		{
			get
			{
                return _oldValue;
			}
			set
			{
                // The setter does not check length against the 256 given in the column type and
                // the metadata. Like every string property here, it stores whatever the normalizer
                // returns.
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_oldValue != value)
				{
					this.OnPropertyChanging("OldValue");
					_oldValue = value;
					this.OnPropertyChanged("OldValue");
				}
			}
		}
	    
		///<summary>
		/// There are no comments for NewValue in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="NewValue", Storage="_newValue", DbType="varchar(256)")]
		public string NewValue
		{
			get
			{
                return _newValue;
			}
			set
			{
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_newValue != value)
				{
					this.OnPropertyChanging("NewValue");
					_newValue = value;
					this.OnPropertyChanged("NewValue");
				}
			}
		}
	    
		///<summary>
		/// There are no comments for ChangeReason in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="ChangeReason", Storage="_changeReason", DbType="varchar(3000)")]
		public string ChangeReason
		{
			get
			{
                return _changeReason;
			}
			set
			{
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_changeReason != value)
				{
					this.OnPropertyChanging("ChangeReason");
					_changeReason = value;
					this.OnPropertyChanged("ChangeReason");
				}
			}
		}

		#endregion
	
		private void UpdateChildrensPrimaryKey()
		{
		}


        /// <summary>
        /// Represents a public and static copy of all the property metadata for this class.
        /// </summary>
		public class ClassMetadata 
        {
            /// <summary>
            /// Returns the one instance made by the static initializer. Because the constructor is
            /// private, no other code can create another, so every row's Metadata points at the
            /// same PropertyMetadata objects.
            /// </summary>
            public static AuditingReportRow.ClassMetadata Instance
            {
                get { return _instance; }
            }

            /// <summary>
            /// Arguments follow one pattern. First comes the column name. Next is true exactly
            /// where the Column attribute says NOT NULL (ActionDate, ActionLoginName, ReferenceId).
            /// Then comes the character length from the DbType, such as 10 for char(10) or 3000 for
            /// varchar(3000), or null for the datetime column. Last is the property's CLR type.
            /// </summary>
            public PropertyMetadata ActionDate = new PropertyMetadata("ActionDate", true, null, typeof(DateTime));
            public PropertyMetadata ActionDay = new PropertyMetadata("ActionDay", false, 10, typeof(string));
            public PropertyMetadata ActionTaken = new PropertyMetadata("ActionTaken", false, 8, typeof(string));
            public PropertyMetadata ActionLoginName = new PropertyMetadata("ActionLoginName", true, 55, typeof(string));
            public PropertyMetadata ReferenceId = new PropertyMetadata("ReferenceId", true, 80, typeof(string));
            public PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", false, 93, typeof(string));
            public PropertyMetadata VariableName = new PropertyMetadata("VariableName", false, 80, typeof(string));
            public PropertyMetadata OldValue = new PropertyMetadata("OldValue", false, 256, typeof(string));
            public PropertyMetadata NewValue = new PropertyMetadata("NewValue", false, 256, typeof(string));
            public PropertyMetadata ChangeReason = new PropertyMetadata("ChangeReason", false, 3000, typeof(string));

            private ClassMetadata() {}
            
            /// <summary>
            /// No static constructor is declared, so the runtime may run this initializer at any
            /// point before Instance is first read; it runs once.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();
        }
	}	
}
