namespace CymeVik.Business.Reports {
	using System;
	using System.Diagnostics;
	using CymeVik.Common.Core.Utils;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;

	/// <summary>
	/// Row for one universal subject variable, together with its group, limits and flags. Each
	/// PropertyMetadata entry mirrors the DbType of its column.
	/// </summary>
	public class ProjectSetupSummaryUniversalSubjectVariableGroupsRow : PersistenceBase {
		/// <summary>
		/// Always returns the shared ClassMetadata instance. The setter ignores whatever is
		/// assigned.
		/// </summary>
		public ClassMetadata Metadata {
			get { return ClassMetadata.Instance; }
			set { } 
		}

		// This is a workaround for a failure we get in LambdaSqlBuilder and LambdaSortBuilder where they call GetType() and, under
		// ReflectionOptimizer.PropertyAccessorHelper, we get the instance of ProjectSetupSummaryUniversalSubjectVariableGroupsRowProxy (or *ProxySimple).
		public override System.Type GetEntityType() { return _type; }

		#region Construction
		// Required by LINQ
		[DebuggerStepThrough]
		public ProjectSetupSummaryUniversalSubjectVariableGroupsRow()
		{}
		#endregion Construction

		#region methods
		/// <summary>
		/// Clears only IsModified. Values are kept.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
		}

		/// <summary>
		/// Shallow copy that keeps the current IsModified state.
		/// </summary>
		public ProjectSetupSummaryUniversalSubjectVariableGroupsRow Clone()
		{
			return (ProjectSetupSummaryUniversalSubjectVariableGroupsRow) MemberwiseClone();
		}
		#endregion methods

		#region private class members
		#region VariableGroupName
		private string _variableGroupName;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="VariableGroupName", Storage="_variableGroupName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string VariableGroupName
		{
			get
			{
			     return this._variableGroupName;
			}

			set
			{
				// Trimming happens before the equality check. Whitespace-only edits therefore
				// raise no change notifications.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((_variableGroupName != value))
				{
					this.OnPropertyChanging("VariableGroupName");
					this._variableGroupName = value;
					this.OnPropertyChanged("VariableGroupName");
				}
			}
		}
		#endregion VariableGroupName

		#region VariableName
		private string _variableName;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="VariableName", Storage="_variableName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string VariableName
		{
			get
			{
			     return this._variableName;
			}

			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((_variableName != value))
				{
					this.OnPropertyChanging("VariableName");
					this._variableName = value;
					this.OnPropertyChanged("VariableName");
				}
			}
		}
		#endregion VariableName

		#region FieldSize
		private System.Nullable<int> _fieldSize;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="FieldSize", Storage="_fieldSize", DbType="int")]
		public System.Nullable<int> FieldSize
		{
			get
			{
			    return this._fieldSize;
			}

			set
			{
			    // The lifted nullable comparison treats null to null as no change, and null to any
			    // value as a change.
			    if ((_fieldSize != value))
			    {
			        this.OnPropertyChanging("FieldSize");
			        this._fieldSize = value;
			        this.OnPropertyChanged("FieldSize");
			    }
			}
		}
		#endregion FieldSize

		#region MinValue
		private string _minValue;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="MinValue", Storage="_minValue", DbType="varchar(20)")]
		public string MinValue
		{
			get
			{
			     return this._minValue;
			}

			set
			{
				// MinValue and MaxValue are stored as text up to 20 characters, so comparing them
				// as numbers needs a parse.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((_minValue != value))
				{
					this.OnPropertyChanging("MinValue");
					this._minValue = value;
					this.OnPropertyChanged("MinValue");
				}
			}
		}
		#endregion MinValue

		#region MaxValue
		private string _maxValue;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="MaxValue", Storage="_maxValue", DbType="varchar(20)")]
		public string MaxValue
		{
			get
			{
			     return this._maxValue;
			}

			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((_maxValue != value))
				{
					this.OnPropertyChanging("MaxValue");
					this._maxValue = value;
					this.OnPropertyChanged("MaxValue");
				}
			}
		}
		#endregion MaxValue

		#region DefaultValue
		private string _defaultValue;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="DefaultValue", Storage="_defaultValue", DbType="varchar(256)")]
		public string DefaultValue
		{
			get
			{
			     return this._defaultValue;
			}

			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((_defaultValue != value))
				{
					this.OnPropertyChanging("DefaultValue");
					this._defaultValue = value;
					this.OnPropertyChanged("DefaultValue");
				}
			}
		}
		#endregion DefaultValue

		#region RequiredTypeId
		private int _requiredTypeId;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="RequiredTypeId", Storage="_requiredTypeId", DbType="int NOT NULL", CanBeNull=false)]
		public int RequiredTypeId
		{
			get
			{
			    return this._requiredTypeId;
			}

			set
			{
			    // Assigning the same value raises no change notifications.
			    if ((_requiredTypeId != value))
			    {
			        this.OnPropertyChanging("RequiredTypeId");
			        this._requiredTypeId = value;
			        this.OnPropertyChanged("RequiredTypeId");
			    }
			}
		}
		#endregion RequiredTypeId

		#region IsExportable
		private bool _isExportable;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="IsExportable", Storage="_isExportable", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsExportable
		{
			get
			{
			    return this._isExportable;
			}

			set
			{
			    if ((_isExportable != value))
			    {
			        this.OnPropertyChanging("IsExportable");
			        this._isExportable = value;
			        this.OnPropertyChanged("IsExportable");
			    }
			}
		}
		#endregion IsExportable

		#region IsActive
		private bool _isActive;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="IsActive", Storage="_isActive", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsActive
		{
			get
			{
			    return this._isActive;
			}

			set
			{
			    if ((_isActive != value))
			    {
			        this.OnPropertyChanging("IsActive");
			        this._isActive = value;
			        this.OnPropertyChanged("IsActive");
			    }
			}
		}
		#endregion IsActive

		#region VariableType
		private string _variableType;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="VariableType", Storage="_variableType", DbType="varchar(13) NOT NULL", CanBeNull=false)]
		public string VariableType
		{
			get
			{
			     return this._variableType;
			}

			set
			{
				// The length limit is 13, taken from varchar(13). Trimming happens first, so any
				// padding does not count toward it.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((_variableType != value))
				{
					this.OnPropertyChanging("VariableType");
					this._variableType = value;
					this.OnPropertyChanged("VariableType");
				}
			}
		}
		#endregion VariableType
		#endregion private class members

		#region private class members
		/// <summary>
		/// Cached so GetEntityType reports this class even when the instance is a proxy.
		/// </summary>
		private static readonly System.Type _type = typeof(ProjectSetupSummaryUniversalSubjectVariableGroupsRow);
		#endregion private class members

		#region ClassMetadata
		/// <summary>
		/// A class for returning the dynamic aspects of this class (i.e. the metadata) (via rowInstance.Metadata.*).
		/// </summary>
		public class ClassMetadata
		{
			/// <summary>
			/// One shared, mutable metadata instance serves every row.
			/// </summary>
			public static ClassMetadata Instance { get { return _instance; } }

			/// <summary>
			/// Represents the table column name "VariableGroupName" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata VariableGroupName = new PropertyMetadata("VariableGroupName", true, 80, typeof(string), false);

			/// <summary>
			/// Represents the table column name "VariableName" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata VariableName = new PropertyMetadata("VariableName", true, 80, typeof(string), false);

			/// <summary>
			/// Represents the table column name "FieldSize" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata FieldSize = new PropertyMetadata("FieldSize", false, default(int?), typeof(int), false);

			/// <summary>
			/// Represents the table column name "MinValue" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata MinValue = new PropertyMetadata("MinValue", false, 20, typeof(string), false);

			/// <summary>
			/// Represents the table column name "MaxValue" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata MaxValue = new PropertyMetadata("MaxValue", false, 20, typeof(string), false);

			/// <summary>
			/// Represents the table column name "DefaultValue" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata DefaultValue = new PropertyMetadata("DefaultValue", false, 256, typeof(string), false);

			/// <summary>
			/// Represents the table column name "RequiredTypeId" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata RequiredTypeId = new PropertyMetadata("RequiredTypeId", true, default(int?), typeof(int), false);

			/// <summary>
			/// Represents the table column name "IsExportable" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata IsExportable = new PropertyMetadata("IsExportable", true, default(int?), typeof(bool), false);

			/// <summary>
			/// Represents the table column name "IsActive" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata IsActive = new PropertyMetadata("IsActive", true, default(int?), typeof(bool), false);

			/// <summary>
			/// Represents the table column name "VariableType" in the database.
			/// </summary>
			/// <returns>Metadata for this column (name, maxLength, whether it's required, and type).</returns>
			public PropertyMetadata VariableType = new PropertyMetadata("VariableType", true, 13, typeof(string), false);

			/// <summary>
			/// The private constructor forces all access through Instance.
			/// </summary>
			private ClassMetadata()
			{}

		    private static readonly ClassMetadata _instance = new ClassMetadata();
		}
		#endregion ClassMetadata
	}
}
