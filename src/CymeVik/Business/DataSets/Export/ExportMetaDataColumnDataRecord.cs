/*
 * Holds one row of export column metadata as a LINQ to SQL mapped record. Each mapped property
 * pairs with a private field named in its Column attribute, and its setter raises
 * OnPropertyChanging before the write and OnPropertyChanged after it, but only when the value
 * differs. String setters pass their input through StringUtils.TrimAndNullOutEmptyString before
 * that comparison. Read-only wrapper properties turn the stored integer ids into enum or lookup
 * values. A nested ClassMetadata singleton describes each mapped column (name, required flag,
 * length, type) for validation code.
 */
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Core;


namespace CymeVik.Business.DataSets.Export
{
	/// <summary>
	/// IsModified, OnPropertyChanging and OnPropertyChanged are not declared here; they are
	/// inherited through PersistenceBase, which also requires the GetEntityType override at the
	/// end.
	/// </summary>
	public class ExportMetaDataColumnDataRecord : PersistenceBase
	{
		/// <summary>
		/// The parameterless constructor lets LINQ to SQL create instances when it materializes
		/// rows; DebuggerStepThrough makes the debugger step over it.
		/// </summary>
		[DebuggerStepThrough()]
		public ExportMetaDataColumnDataRecord() { }

		
		/// <summary>
		/// Clears only the inherited IsModified flag; no field value is changed or rolled back.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
		}

		/// <summary>
		/// Shallow copy via MemberwiseClone: every field declared in this class is a value type, a
		/// nullable value or a string, so changing a property on the clone leaves the original's
		/// values alone. The copy bypasses the setters, so no change events fire.
		/// </summary>
		public ExportMetaDataColumnDataRecord Clone()
		{
			return (ExportMetaDataColumnDataRecord)MemberwiseClone();
		}
		        
		/// <summary>
		/// Backing fields named by the Storage parts of the Column attributes; LINQ to SQL writes
		/// these directly when it loads a row, so loaded values skip the setters' string
		/// normalization and change events.
		/// </summary>
		private int _dataSetOutputVariableId;
		private int _outputVariableTypeId;
		private int _applyIntervalsMethodId;
		private int? _scriptLanguageId;
		private int _displayOrder;
		private int?	_variableGroupId;
		private int?	_fieldSize;
		private int?	_entityId;
		private int _entityTypeId;
		private int?	_categoryId;
		private string _displayName;
		private string _dataExportName;
		private string _dataEntryPrompt;
		private string _defaultValue;
		private string _description;
		private string _maxValue;
		private string _minValue;
		private int?	_requiredTypeId;
		private int? _variableTypeId;
		private bool? _includeMissingValues;
		private string _expression;
		private string _userDefinedFunctions;

	
		#region WrapperProperties
	
		/// <summary>
		/// Views ApplyIntervalsMethodId as the ApplyIntervalsMethod enum by a plain cast, so an id
		/// with no named member comes back as an unnamed enum value rather than failing. The setter
		/// discards its value; assign ApplyIntervalsMethodId instead.
		/// </summary>
		public ApplyIntervalsMethod ApplyIntervalsMethod
		{
			get { return (ApplyIntervalsMethod)_applyIntervalsMethodId; }
			set {  }
		}

		/// <summary>
		/// Reads _categoryId.Value, so CategoryId must hold a value: with a null id the getter
		/// throws InvalidOperationException. Assignments are discarded.
		/// </summary>
		public VariableGroupCategory Category
		{
			get { return (VariableGroupCategory)_categoryId.Value; }
			set {  }
		}

		/// <summary>
		/// Plain cast of EntityTypeId; like every wrapper here, assigning to it changes nothing.
		/// </summary>
		public DataSetExportableEntityType EntityType
		{
			get { return (DataSetExportableEntityType)_entityTypeId; }
			set {  }
		}

		public OutputVariableType OutputVariableType
		{
			get { return (OutputVariableType)_outputVariableTypeId; }
			set {  }
		}

		/// <summary>
		/// A null ScriptLanguageId reads as ScriptLanguage.None; any stored id is cast directly, so
		/// an id of 2 yields (ScriptLanguage)2.
		/// </summary>
		public ScriptLanguage ScriptLanguage
		{
			get { return !_scriptLanguageId.HasValue?ScriptLanguage.None:(ScriptLanguage)_scriptLanguageId.Value; }
			set {  }
		}

		public RequiredType RequiredType
		{
			// A null RequiredTypeId reads as RequiredType.No, so a row with no required type is
			// treated as not required by callers of this property.
			get { return !_requiredTypeId.HasValue?RequiredType.No:(RequiredType)_requiredTypeId.Value; }
			set {  }
		}

		/// <summary>
		/// Resolved through VariableType.GetByInt rather than a cast; because it reads
		/// _variableTypeId.Value, a null VariableTypeId throws InvalidOperationException before the
		/// lookup runs.
		/// </summary>
		public VariableType VariableType
		{
			get { return VariableType.GetByInt(_variableTypeId.Value); }
			set {  }
		}
	
		#endregion


		#region Column Mappings

		/// <summary>
		/// Every mapped property follows one pattern: compare with the backing field and, only on a
		/// difference, call OnPropertyChanging, store, then call OnPropertyChanged, so assigning
		/// the current value again raises no events. NOT NULL columns use non-nullable types, and
		/// nullable int columns use int?.
		/// </summary>
		[Column(Name="DataSetOutputVariableId", Storage="_dataSetOutputVariableId", DbType="int NOT NULL", CanBeNull=false)]
		public int DataSetOutputVariableId
		{
			get { return _dataSetOutputVariableId; }
			set
			{
				if (_dataSetOutputVariableId != value)
				{
					OnPropertyChanging("DataSetOutputVariableId");
					_dataSetOutputVariableId = value;
					OnPropertyChanged("DataSetOutputVariableId");
				}
			}
		}


		[Column(Name="OutputVariableTypeId", Storage="_outputVariableTypeId", DbType="int NOT NULL", CanBeNull=false)]
		public int OutputVariableTypeId
		{
			get { return _outputVariableTypeId; }
			set
			{
				if (_outputVariableTypeId != value)
				{
					OnPropertyChanging("OutputVariableTypeId");
					_outputVariableTypeId = value;
					OnPropertyChanged("OutputVariableTypeId");
				}
			}
		}


		[Column(Name="ApplyIntervalsMethodId", Storage="_applyIntervalsMethodId", DbType="int NOT NULL", CanBeNull=false)]
		public int ApplyIntervalsMethodId
		{
			get { return _applyIntervalsMethodId; }
			set
			{
				if (_applyIntervalsMethodId != value)
				{
					OnPropertyChanging("ApplyIntervalsMethodId");
					_applyIntervalsMethodId = value;
					OnPropertyChanged("ApplyIntervalsMethodId");
				}
			}
		}


		/// <summary>
		/// Nullable so it can carry SQL NULL; the ScriptLanguage wrapper turns that null into
		/// ScriptLanguage.None.
		/// </summary>
		[Column(Name="ScriptLanguageId", Storage="_scriptLanguageId", DbType="int")]
		public int? ScriptLanguageId
		{
			get { return _scriptLanguageId; }
			set
			{
				if (_scriptLanguageId != value)
				{
					OnPropertyChanging("ScriptLanguageId");
					_scriptLanguageId = value;
					OnPropertyChanged("ScriptLanguageId");
				}
			}
		}


		/// <summary>
		/// An int here, whereas the interval record's DisplayOrder is a double mapped from a
		/// decimal column.
		/// </summary>
		[Column(Name="DisplayOrder", Storage="_displayOrder", DbType="int NOT NULL", CanBeNull=false)]
		public int DisplayOrder
		{
			get { return _displayOrder; }
			set
			{
				if (_displayOrder != value)
				{
					OnPropertyChanging("DisplayOrder");
					_displayOrder = value;
					OnPropertyChanged("DisplayOrder");
				}
			}
		}


		[Column(Name="VariableGroupId", Storage="_variableGroupId", DbType="int")]
		public int? VariableGroupId
		{
			get { return _variableGroupId; }
			set
			{
				if (_variableGroupId != value)
				{
					OnPropertyChanging("VariableGroupId");
					_variableGroupId = value;
					OnPropertyChanged("VariableGroupId");
				}
			}
		}


		[Column(Name="FieldSize", Storage="_fieldSize", DbType="int")]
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


		[Column(Name="EntityId", Storage="_entityId", DbType="int")]
		public int? EntityId
		{
			get { return _entityId; }
			set
			{
				if (_entityId != value)
				{
					OnPropertyChanging("EntityId");
					_entityId = value;
					OnPropertyChanged("EntityId");
				}
			}
		}


		[Column(Name="EntityTypeId", Storage="_entityTypeId", DbType="int NOT NULL", CanBeNull=false)]
		public int EntityTypeId
		{
			get { return _entityTypeId; }
			set
			{
				if (_entityTypeId != value)
				{
					OnPropertyChanging("EntityTypeId");
					_entityTypeId = value;
					OnPropertyChanged("EntityTypeId");
				}
			}
		}


		/// <summary>
		/// Nullable column; leaving it null makes the Category wrapper throw when it is read.
		/// </summary>
		[Column(Name="CategoryId", Storage="_categoryId", DbType="int")]
		public int? CategoryId
		{
			get { return _categoryId; }
			set
			{
				if (_categoryId != value)
				{
					OnPropertyChanging("CategoryId");
					_categoryId = value;
					OnPropertyChanged("CategoryId");
				}
			}
		}


		/// <summary>
		/// String setters first pass the value through StringUtils.TrimAndNullOutEmptyString and
		/// then compare the result, so input that normalizes to the stored value raises no change
		/// events. The varchar(120) length is mirrored by 120 in ClassMetadata.DisplayName.
		/// </summary>
		[Column(Name="DisplayName", Storage="_displayName", DbType="varchar(120)")]
		public string DisplayName
		{
			get { return _displayName; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_displayName != value)
				{
					OnPropertyChanging("DisplayName");
					_displayName = value;
					OnPropertyChanged("DisplayName");
				}
			}
		}


		[Column(Name="DataExportName", Storage="_dataExportName", DbType="varchar(80)")]
		public string DataExportName
		{
			get { return _dataExportName; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_dataExportName != value)
				{
					OnPropertyChanging("DataExportName");
					_dataExportName = value;
					OnPropertyChanged("DataExportName");
				}
			}
		}


		/// <summary>
		/// A varchar(Max) column; ClassMetadata records its length as 0, as it does for Expression
		/// and UserDefinedFunctions.
		/// </summary>
		[Column(Name="DataEntryPrompt", Storage="_dataEntryPrompt", DbType="varchar(Max)")]
		public string DataEntryPrompt
		{
			get { return _dataEntryPrompt; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_dataEntryPrompt != value)
				{
					OnPropertyChanging("DataEntryPrompt");
					_dataEntryPrompt = value;
					OnPropertyChanged("DataEntryPrompt");
				}
			}
		}


		[Column(Name="DefaultValue", Storage="_defaultValue", DbType="varchar(256)")]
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


		[Column(Name="Description", Storage="_description", DbType="varchar(500)")]
		public string Description
		{
			get { return _description; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_description != value)
				{
					OnPropertyChanging("Description");
					_description = value;
					OnPropertyChanged("Description");
				}
			}
		}


		/// <summary>
		/// MaxValue and MinValue are kept as strings of up to 20 characters, not as numbers, so any
		/// numeric comparison must parse them first.
		/// </summary>
		[Column(Name="MaxValue", Storage="_maxValue", DbType="varchar(20)")]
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


		[Column(Name="MinValue", Storage="_minValue", DbType="varchar(20)")]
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


		[Column(Name="RequiredTypeId", Storage="_requiredTypeId", DbType="int")]
		public int? RequiredTypeId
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


		/// <summary>
		/// Feeds the VariableType wrapper, which needs this to be non-null.
		/// </summary>
		[Column(Name="VariableTypeId", Storage="_variableTypeId", DbType="int")]
		public int? VariableTypeId
		{
			get { return _variableTypeId; }
			set
			{
				if (_variableTypeId != value)
				{
					OnPropertyChanging("VariableTypeId");
					_variableTypeId = value;
					OnPropertyChanged("VariableTypeId");
				}
			}
		}


		/// <summary>
		/// A nullable bit column, so the value has three states: true, false or null.
		/// </summary>
		[Column(Name="IncludeMissingValues", Storage="_includeMissingValues", DbType="bit")]
		public bool? IncludeMissingValues
		{
			get { return _includeMissingValues; }
			set
			{
				if (_includeMissingValues != value)
				{
					OnPropertyChanging("IncludeMissingValues");
					_includeMissingValues = value;
					OnPropertyChanged("IncludeMissingValues");
				}
			}
		}


		[Column(Name="Expression", Storage="_expression", DbType="varchar(Max)")]
		public string Expression
		{
			get { return _expression; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_expression != value)
				{
					OnPropertyChanging("Expression");
					_expression = value;
					OnPropertyChanged("Expression");
				}
			}
		}


		[Column(Name="UserDefinedFunctions", Storage="_userDefinedFunctions", DbType="varchar(Max)")]
		public string UserDefinedFunctions
		{
			get { return _userDefinedFunctions; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_userDefinedFunctions != value)
				{
					OnPropertyChanging("UserDefinedFunctions");
					_userDefinedFunctions = value;
					OnPropertyChanged("UserDefinedFunctions");
				}
			}
		}
		#endregion

		#region Child classes for performing validation

		/// <summary>
		/// An eagerly built singleton describing each mapped column; the private constructor leaves
		/// Instance as the only object. Each entry takes the property name, a flag that is true
		/// exactly for the NOT NULL columns, the varchar length (0 for varchar(Max), null for
		/// non-strings), the CLR type, and a last flag that is false for every entry.
		/// </summary>
		public class ClassMetadata
		{

			private ClassMetadata() { }
			private static readonly ClassMetadata _instance = new ClassMetadata();
			public static ClassMetadata Instance
			{
				get { return _instance; }
			}


			public Common.Core.Entities.PropertyMetadata DataSetOutputVariableId = new Common.Core.Entities.PropertyMetadata("DataSetOutputVariableId",true, null, typeof(int), false);
			public Common.Core.Entities.PropertyMetadata OutputVariableTypeId = new Common.Core.Entities.PropertyMetadata("OutputVariableTypeId",true, null, typeof(int), false);
			public Common.Core.Entities.PropertyMetadata ApplyIntervalsMethodId = new Common.Core.Entities.PropertyMetadata("ApplyIntervalsMethodId",true, null, typeof(int), false);
			/// <summary>
			/// Nullable int columns are described with typeof(int), not int?, and with false as the
			/// required flag.
			/// </summary>
			public Common.Core.Entities.PropertyMetadata ScriptLanguageId = new Common.Core.Entities.PropertyMetadata("ScriptLanguageId",false, null, typeof(int), false);
			public Common.Core.Entities.PropertyMetadata DisplayOrder = new Common.Core.Entities.PropertyMetadata("DisplayOrder",true, null, typeof(int), false);
			public Common.Core.Entities.PropertyMetadata VariableGroupId = new Common.Core.Entities.PropertyMetadata("VariableGroupId",false, null, typeof(int), false);
			public Common.Core.Entities.PropertyMetadata FieldSize = new Common.Core.Entities.PropertyMetadata("FieldSize",false, null, typeof(int), false);
			public Common.Core.Entities.PropertyMetadata EntityId = new Common.Core.Entities.PropertyMetadata("EntityId",false, null, typeof(int), false);
			public Common.Core.Entities.PropertyMetadata EntityTypeId = new Common.Core.Entities.PropertyMetadata("EntityTypeId",true, null, typeof(int), false);
			public Common.Core.Entities.PropertyMetadata CategoryId = new Common.Core.Entities.PropertyMetadata("CategoryId",false, null, typeof(int), false);
			public Common.Core.Entities.PropertyMetadata DisplayName = new Common.Core.Entities.PropertyMetadata("DisplayName",false, 120, typeof(string), false);
			public Common.Core.Entities.PropertyMetadata DataExportName = new Common.Core.Entities.PropertyMetadata("DataExportName",false, 80, typeof(string), false);
			public Common.Core.Entities.PropertyMetadata DataEntryPrompt = new Common.Core.Entities.PropertyMetadata("DataEntryPrompt",false, 0, typeof(string), false);
			public Common.Core.Entities.PropertyMetadata DefaultValue = new Common.Core.Entities.PropertyMetadata("DefaultValue",false, 256, typeof(string), false);
			public Common.Core.Entities.PropertyMetadata Description = new Common.Core.Entities.PropertyMetadata("Description",false, 500, typeof(string), false);
			public Common.Core.Entities.PropertyMetadata MaxValue = new Common.Core.Entities.PropertyMetadata("MaxValue",false, 20, typeof(string), false);
			public Common.Core.Entities.PropertyMetadata MinValue = new Common.Core.Entities.PropertyMetadata("MinValue",false, 20, typeof(string), false);
			public Common.Core.Entities.PropertyMetadata RequiredTypeId = new Common.Core.Entities.PropertyMetadata("RequiredTypeId",false, null, typeof(int), false);
			public Common.Core.Entities.PropertyMetadata VariableTypeId = new Common.Core.Entities.PropertyMetadata("VariableTypeId",false, null, typeof(int), false);
			public Common.Core.Entities.PropertyMetadata IncludeMissingValues = new Common.Core.Entities.PropertyMetadata("IncludeMissingValues",false, null, typeof(bool), false);
			public Common.Core.Entities.PropertyMetadata Expression = new Common.Core.Entities.PropertyMetadata("Expression",false, 0, typeof(string), false);
			public Common.Core.Entities.PropertyMetadata UserDefinedFunctions = new Common.Core.Entities.PropertyMetadata("UserDefinedFunctions",false, 0, typeof(string), false);
		}

		/// <summary>
		/// Returns the shared ClassMetadata instance, so every record sees the same
		/// PropertyMetadata objects; the setter discards its value.
		/// </summary>
		public ClassMetadata Metadata {
			get { return ClassMetadata.Instance; }
			set {} 
		}
		#endregion
		#region IPersistentEntity Members

		private static readonly System.Type _type = typeof(ExportMetaDataColumnDataRecord);

		/// <summary>
		/// PersistenceBase override that reports this record's concrete type from the static cached
		/// Type.
		/// </summary>
		public override System.Type GetEntityType()
		{
			return _type;
		}

		#endregion
	}
}
