/*
 * Maps one row of dbo.ProjectSetupSummaryUniversalSubjectVariableGroupsRow for LINQ to SQL,
 * pairing a variable group name and variable name with the variable's size, limits, default,
 * required type, flags and type text. Property setters store into the storage fields named in
 * their column attributes and call OnPropertyChanging and OnPropertyChanged only on a real change,
 * with string input normalized first. ClassMetadata, a nested singleton, lists the same ten
 * properties, each with a flag and size mirroring its column declaration.
 */
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Linq.Mapping;
using System.Diagnostics;
namespace CymeVik.Business.Reports
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ProjectSetupSummaryUniversalSubjectVariableGroupsRow")]
	public class ProjectSetupSummaryUniversalSubjectVariableGroupsRow : PersistenceBase
	{
		/// <summary>
		/// Returns the shared metadata singleton; the empty setter discards whatever is assigned.
		/// </summary>
		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
			set { }
		}

		/// <summary>
		/// Returns the static typeof value rather than GetType(), so the answer does not change for
		/// derived types.
		/// </summary>
		public override System.Type GetEntityType()
		{
			return _type;
		}	

		public class ClassMetadata
		{
			private ClassMetadata()
			{}	

			public static ClassMetadata Instance
			{
				get { return _instance; }
			}	

			public PropertyMetadata VariableGroupName = new PropertyMetadata("VariableGroupName", true, 80, typeof(string));
			public PropertyMetadata VariableName = new PropertyMetadata("VariableName", true, 80, typeof(string));
			/// <summary>
			/// FieldSize is the one int entry marked false and given no size, matching its nullable
			/// int column and the int? property.
			/// </summary>
			public PropertyMetadata FieldSize = new PropertyMetadata("FieldSize", false, null, typeof(int));
			/// <summary>
			/// MinValue and MaxValue are limited to 20 characters, like their varchar(20) columns,
			/// so the limits are held as strings, not numbers.
			/// </summary>
			public PropertyMetadata MinValue = new PropertyMetadata("MinValue", false, 20, typeof(string));
			public PropertyMetadata MaxValue = new PropertyMetadata("MaxValue", false, 20, typeof(string));
			public PropertyMetadata DefaultValue = new PropertyMetadata("DefaultValue", false, 256, typeof(string));
			public PropertyMetadata RequiredTypeId = new PropertyMetadata("RequiredTypeId", true, null, typeof(int));
			public PropertyMetadata IsExportable = new PropertyMetadata("IsExportable", true, null, typeof(bool));
			public PropertyMetadata IsActive = new PropertyMetadata("IsActive", true, null, typeof(bool));
			public PropertyMetadata VariableType = new PropertyMetadata("VariableType", true, 13, typeof(string));

			/// <summary>
			/// Static field initializers run once for the type, so Instance always hands back this
			/// one object.
			/// </summary>
			private static readonly ClassMetadata _instance = new ClassMetadata();
		}	

		private static readonly Type _type = typeof(ProjectSetupSummaryUniversalSubjectVariableGroupsRow);

		[DebuggerStepThrough()]
		public ProjectSetupSummaryUniversalSubjectVariableGroupsRow()
		{
		}	

		private string _variableGroupName;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_variableGroupName", Name="VariableGroupName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string VariableGroupName
		{
			get { return _variableGroupName; }
			set 
			{
				// After normalization by StringUtils.TrimAndNullOutEmptyString, the value is
				// compared with the stored one; a value that normalizes to the current one leaves
				// the field unchanged and triggers no notification calls.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_variableGroupName != value)
				{
					// The notification calls bracket the write: OnPropertyChanging runs with the
					// old field value in place, and OnPropertyChanged runs with the new one.
					OnPropertyChanging("VariableGroupName");
					_variableGroupName = value;
					OnPropertyChanged("VariableGroupName");
				}
			}
		}

		private string _variableName;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_variableName", Name="VariableName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string VariableName
		{
			get { return _variableName; }
			set 
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_variableName != value)
				{
					OnPropertyChanging("VariableName");
					_variableName = value;
					OnPropertyChanged("VariableName");
				}
			}
		}

		/// <summary>
		/// Nullable so that a missing size can be stored. The setter compares int? values, so
		/// setting null over null raises nothing, while setting 0 over null counts as a change.
		/// </summary>
		private int? _fieldSize;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_fieldSize", Name="FieldSize", DbType="int")]
		public int? FieldSize
		{
			get { return _fieldSize; }
			set 
			{
				if (_fieldSize != value)
				{
					OnPropertyChanging("FieldSize");
					_fieldSize = value;
					OnPropertyChanged("FieldSize");
				}
			}
		}

		private string _minValue;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_minValue", Name="MinValue", DbType="varchar(20)")]
		public string MinValue
		{
			get { return _minValue; }
			set 
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_minValue != value)
				{
					OnPropertyChanging("MinValue");
					_minValue = value;
					OnPropertyChanged("MinValue");
				}
			}
		}

		private string _maxValue;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_maxValue", Name="MaxValue", DbType="varchar(20)")]
		public string MaxValue
		{
			get { return _maxValue; }
			set 
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_maxValue != value)
				{
					OnPropertyChanging("MaxValue");
					_maxValue = value;
					OnPropertyChanged("MaxValue");
				}
			}
		}

		private string _defaultValue;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_defaultValue", Name="DefaultValue", DbType="varchar(256)")]
		public string DefaultValue
		{
			get { return _defaultValue; }
			set 
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_defaultValue != value)
				{
					OnPropertyChanging("DefaultValue");
					_defaultValue = value;
					OnPropertyChanged("DefaultValue");
				}
			}
		}

		private int _requiredTypeId;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_requiredTypeId", Name="RequiredTypeId", DbType="int NOT NULL", CanBeNull=false)]
		public int RequiredTypeId
		{
			get { return _requiredTypeId; }
			set 
			{
				if (_requiredTypeId != value)
				{
					OnPropertyChanging("RequiredTypeId");
					_requiredTypeId = value;
					OnPropertyChanged("RequiredTypeId");
				}
			}
		}

		private bool _isExportable;

		/// <summary>
		/// The tinyint NOT NULL column is read into a bool, and the setter skips the string
		/// normalization used by the text properties.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_isExportable", Name="IsExportable", DbType="tinyint NOT NULL", CanBeNull=false)]
		public bool IsExportable
		{
			get { return _isExportable; }
			set 
			{
				if (_isExportable != value)
				{
					OnPropertyChanging("IsExportable");
					_isExportable = value;
					OnPropertyChanged("IsExportable");
				}
			}
		}

		private bool _isActive;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_isActive", Name="IsActive", DbType="tinyint NOT NULL", CanBeNull=false)]
		public bool IsActive
		{
			get { return _isActive; }
			set 
			{
				if (_isActive != value)
				{
					OnPropertyChanging("IsActive");
					_isActive = value;
					OnPropertyChanged("IsActive");
				}
			}
		}

		private string _variableType;

		/// <summary>
		/// At most 13 characters, per the varchar(13) NOT NULL declaration, which the metadata
		/// entry repeats with size 13.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_variableType", Name="VariableType", DbType="varchar(13) NOT NULL", CanBeNull=false)]
		public string VariableType
		{
			get { return _variableType; }
			set 
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_variableType != value)
				{
					OnPropertyChanging("VariableType");
					_variableType = value;
					OnPropertyChanged("VariableType");
				}
			}
		}

		/// <summary>
		/// Resets only the IsModified state from the base class; no property value is restored.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
		}

		public ProjectSetupSummaryUniversalSubjectVariableGroupsRow Clone()
		{
			// A shallow copy: every field, including inherited ones, is copied into a new instance
			// without calling the constructor.
			var value = (ProjectSetupSummaryUniversalSubjectVariableGroupsRow)MemberwiseClone();
			return value;
		}

		private void UpdateChildrensPrimaryKey()
		{
		}
	}
}
