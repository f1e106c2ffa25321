/*
 * Holds one row of a project setup summary: a variable group name, a variable name, and that
 * variable's size, bounds, default, required type, flags and type name. Each property is mapped by
 * LINQ to SQL Column attributes to a private storage field. String setters pass input through
 * StringUtils.TrimAndNullOutEmptyString. Then, like the numeric and bool setters, they store and
 * notify only when the value differs, calling the inherited OnPropertyChanging before the
 * assignment and OnPropertyChanged after it. A nested ClassMetadata singleton, reached through
 * Metadata, lists each column's name, required flag, length and type. Reset clears IsModified and
 * Clone returns a shallow copy.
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
	/// There are no comments for ProjectSetupSummaryProjectSubjectVariableGroupsRow in the schema.
	///</summary>
	public class ProjectSetupSummaryProjectSubjectVariableGroupsRow : PersistenceBase
	{
        /// <summary>
        /// Storage fields named in the Column attributes. Values loaded by LINQ to SQL land here
        /// without passing through the setters, so they are neither normalized nor reported as
        /// changes.
        /// </summary>
        private string _variableGroupName;
        private string _variableName;
        private int? _fieldSize;
        private string _minValue;
        private string _maxValue;
        private string _defaultValue;
        private int _requiredTypeId;
        private bool _isExportable;
        private bool _isActive;
        private string _variableType;


        #region Custom Properties
        
        /// <summary>
        /// Every instance returns the same ClassMetadata object. The setter ignores its value, so
        /// the property cannot be redirected to other metadata.
        /// </summary>
        public ProjectSetupSummaryProjectSubjectVariableGroupsRow.ClassMetadata Metadata
		{
			get { return ProjectSetupSummaryProjectSubjectVariableGroupsRow.ClassMetadata.Instance; }
			set {}
		}

		/// <summary>
		/// Returns the Type cached in the static _type field, so the result is
		/// typeof(ProjectSetupSummaryProjectSubjectVariableGroupsRow) on every call, whatever the
		/// runtime type of the instance.
		/// </summary>
		public override Type GetEntityType()
		{
			return _type;
		}

		private static readonly Type _type = typeof(ProjectSetupSummaryProjectSubjectVariableGroupsRow);

		#endregion


		#region [ Constructors ]
		
		[System.Diagnostics.DebuggerStepThrough]
		public ProjectSetupSummaryProjectSubjectVariableGroupsRow() {}

        /// <summary>
        /// Reset the isModified flag, but not the values.
        /// </summary>
        public void Reset()
        {
            this.IsModified = false;
        }

		public ProjectSetupSummaryProjectSubjectVariableGroupsRow Clone()
		{
            // MemberwiseClone copies every field, inherited ones included, without invoking
            // setters, so the clone raises no change callbacks. The fields declared here are
            // immutable strings or value types, so changing the clone leaves the original
            // unaffected.
            ProjectSetupSummaryProjectSubjectVariableGroupsRow copy = (ProjectSetupSummaryProjectSubjectVariableGroupsRow)this.MemberwiseClone();
			return copy;
		}
		#endregion


		#region [ Persistent Properties ]

		///<summary>
		/// There are no comments for VariableGroupName in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="VariableGroupName", Storage="_variableGroupName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string VariableGroupName
		{
			get
			{
                return _variableGroupName;
			}
			set
			{
                value = StringUtils.TrimAndNullOutEmptyString(value);
				// VariableGroupName and VariableName are both NOT NULL varchar(80) columns. The
				// metadata flags both as required with length 80, and the setter itself only
				// normalizes and compares.
				if (_variableGroupName != value)
				{
					this.OnPropertyChanging("VariableGroupName");
					_variableGroupName = value;
					this.OnPropertyChanged("VariableGroupName");
				}
			}
		}
	    
		///<summary>
		/// There are no comments for VariableName in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="VariableName", Storage="_variableName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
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
		/// There are no comments for FieldSize in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="FieldSize", Storage="_fieldSize", DbType="int")]
		public int? FieldSize
		{
			get
			{
                return _fieldSize;
			}
			set
			{
				// The comparison on int? is lifted. A stored null and an incoming 0 differ, so
				// both callbacks fire and 0 is stored. A stored 12 and an incoming 12 match, so
				// nothing happens.
				if (_fieldSize != value)
				{
					this.OnPropertyChanging("FieldSize");
					_fieldSize = value;
					this.OnPropertyChanged("FieldSize");
				}
			}
		}
	    
		///<summary>
		/// There are no comments for MinValue in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="MinValue", Storage="_minValue", DbType="varchar(20)")]
		public string MinValue
		{
			get
			{
                return _minValue;
			}
			set
			{
                // MinValue, MaxValue and DefaultValue are held as text, so nothing in this class
                // parses them or checks that MinValue is below MaxValue. The != here is ordinal
                // string equality, so values that differ only in letter case count as a change.
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_minValue != value)
				{
					this.OnPropertyChanging("MinValue");
					_minValue = value;
					this.OnPropertyChanged("MinValue");
				}
			}
		}
	    
		///<summary>
		/// There are no comments for MaxValue in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="MaxValue", Storage="_maxValue", DbType="varchar(20)")]
		public string MaxValue
		{
			get
			{
                return _maxValue;
			}
			set
			{
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_maxValue != value)
				{
					this.OnPropertyChanging("MaxValue");
					_maxValue = value;
					this.OnPropertyChanged("MaxValue");
				}
			}
		}
	    
		///<summary>
		/// There are no comments for DefaultValue in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="DefaultValue", Storage="_defaultValue", DbType="varchar(256)")]
		public string DefaultValue
		{
			get
			{
                return _defaultValue;
			}
			set
			{
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_defaultValue != value)
				{
					this.OnPropertyChanging("DefaultValue");
					_defaultValue = value;
					this.OnPropertyChanged("DefaultValue");
				}
			}
		}

		///<summary>
		/// There are no comments for RequiredTypeId in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="RequiredTypeId", Storage="_requiredTypeId", DbType="int NOT NULL", CanBeNull=false)]
		public int RequiredTypeId
		{
			get
			{
                return _requiredTypeId;
			}
			set
			{
				// A plain int mapped to an int NOT NULL column. A new row starts at 0 until a
				// value is assigned or loaded, and assigning 0 to such a row raises no callbacks.
				if (_requiredTypeId != value)
				{
					this.OnPropertyChanging("RequiredTypeId");
					_requiredTypeId = value;
					this.OnPropertyChanged("RequiredTypeId");
				}
			}
		}

		///<summary>
		/// There are no comments for IsExportable in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="IsExportable", Storage="_isExportable", DbType="tinyint NOT NULL", CanBeNull=false)]
		public bool IsExportable
		{
			get
			{
                return _isExportable;
			}
			set
			{
				// IsExportable and IsActive are both bools stored in tinyint NOT NULL columns.
				// Each setter notifies only when the flag actually flips.
				if (_isExportable != value)
				{
					this.OnPropertyChanging("IsExportable");
					_isExportable = value;
					this.OnPropertyChanged("IsExportable");
				}
			}
		}

		///<summary>
		/// There are no comments for IsActive in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="IsActive", Storage="_isActive", DbType="tinyint NOT NULL", CanBeNull=false)]
		public bool IsActive
		{
			get
			{
                return _isActive;
			}
			set
			{
				if (_isActive != value)
				{
					this.OnPropertyChanging("IsActive");
					_isActive = value;
					this.OnPropertyChanged("IsActive");
				}
			}
		}
	    
		///<summary>
		/// There are no comments for VariableType in the schema.
		///</summary>
		[global::System.Data.Linq.Mapping.Column(Name="VariableType", Storage="_variableType", DbType="varchar(13) NOT NULL", CanBeNull=false)]
		public string VariableType
		{
			get
			{
                return _variableType;
			}
			set
			{
                // VariableType is the shortest required text column, varchar(13) NOT NULL. The
                // metadata entry repeats that length and marks it required.
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_variableType != value)
				{
					this.OnPropertyChanging("VariableType");
					_variableType = value;
					this.OnPropertyChanged("VariableType");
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
            public static ProjectSetupSummaryProjectSubjectVariableGroupsRow.ClassMetadata Instance
            {
                get { return _instance; }
            }

            /// <summary>
            /// Each entry mirrors its Column attribute. It is true for NOT NULL columns and carries
            /// the declared length for character columns, such as 20 for MinValue and MaxValue or
            /// 256 for DefaultValue. Numeric and bool columns get null. FieldSize is described with
            /// typeof(int) although the property is int?, and its required flag false carries the
            /// nullability.
            /// </summary>
            public PropertyMetadata VariableGroupName = new PropertyMetadata("VariableGroupName", true, 80, typeof(string));
            public PropertyMetadata VariableName = new PropertyMetadata("VariableName", true, 80, typeof(string));
            public PropertyMetadata FieldSize = new PropertyMetadata("FieldSize", false, null, typeof(int));
            public PropertyMetadata MinValue = new PropertyMetadata("MinValue", false, 20, typeof(string));
            public PropertyMetadata MaxValue = new PropertyMetadata("MaxValue", false, 20, typeof(string));
            public PropertyMetadata DefaultValue = new PropertyMetadata("DefaultValue", false, 256, typeof(string));
            public PropertyMetadata RequiredTypeId = new PropertyMetadata("RequiredTypeId", true, null, typeof(int));
            public PropertyMetadata IsExportable = new PropertyMetadata("IsExportable", true, null, typeof(bool));
            public PropertyMetadata IsActive = new PropertyMetadata("IsActive", true, null, typeof(bool));
            public PropertyMetadata VariableType = new PropertyMetadata("VariableType", true, 13, typeof(string));

            private ClassMetadata() {}
            
            /// <summary>
            /// Built once by the static initializer; with the constructor private, every caller of
            /// Instance gets this same object.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();
        }
	}	
}
