/*
 * Maps one exported column's settings to a database row through LINQ to SQL. Each Column attribute
 * names a Storage field, so loaded rows go straight into the private fields. Code that assigns the
 * public properties goes through setters that raise OnPropertyChanging and OnPropertyChanged only
 * when the value really changes, and the string setters normalize the value through StringUtils
 * first. Read-only typed views cast the stored ids to enums or look them up, and their empty
 * setters drop any assignment. The nested ClassMetadata singleton, reached through Metadata,
 * describes each mapped property with a name, a flag, a length and a CLR type that mirror the
 * column declarations.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Properties;
using CymeVik.Common.Core.Utils;
using CymeVik.Properties;

namespace CymeVik.Business.DataSets.Export
{	
    /// <summary>
    /// Derives from PersistenceBase, which supplies the IsModified flag and the
    /// OnPropertyChanging/OnPropertyChanged calls that every mapped setter below uses.
    /// </summary>
    public class ExportMetaDataColumnDataRecord : PersistenceBase
    {
        /// <summary>
        /// Cached Type that GetEntityType hands back, so the override reports this class even for
        /// an instance of a subclass, unlike GetType().
        /// </summary>
        private static readonly Type _type = typeof(ExportMetaDataColumnDataRecord);

        /// <summary>
        /// Backing fields that LINQ to SQL fills directly through each Column's Storage name; the
        /// int? and string fields mirror nullable columns and the plain int fields mirror NOT NULL
        /// columns.
        /// </summary>
        private int _dataSetOutputVariableId;
        private int _outputVariableTypeId;
        private int _applyIntervalsMethodId;
        /// <summary>
        /// Null when the column is NULL; the ScriptLanguage getter then falls back to JScript
        /// instead of failing.
        /// </summary>
        private int? _scriptLanguageId;
        private int _displayOrder;
        private int? _variableGroupId;
        private int? _fieldSize;
        private int? _entityId;
        private int _entityTypeId;
        /// <summary>
        /// A null here makes the Category getter throw InvalidOperationException, since it reads
        /// .Value with no check.
        /// </summary>
        private int? _categoryId;
        private string _displayName;
        private string _dataExportName;
        /// <summary>
        /// Same rule as _categoryId: VariableType reads .Value, so a NULL column makes that getter
        /// throw.
        /// </summary>
        private int? _variableTypeId;
        private bool? _includeMissingValues;
        private string _expression;
        private string _userDefinedFunctions;

        /// <summary>
        /// Typed view of ApplyIntervalsMethodId. The cast does no range check, so an id with no
        /// matching enum member comes back as an unnamed enum value rather than an error. The empty
        /// setter means assigning here changes nothing; set ApplyIntervalsMethodId instead.
        /// </summary>
        public ApplyIntervalsMethod ApplyIntervalsMethod
        {
            get { return (ApplyIntervalsMethod)_applyIntervalsMethodId; }
            set { }
        }

        /// <summary>
        /// Reads CategoryId as a VariableGroupCategory; only read it when CategoryId has a value.
        /// </summary>
        public VariableGroupCategory Category
        {
            get { return (VariableGroupCategory)_categoryId.Value; }
            set { }
        }

        /// <summary>
        /// Casts the NOT NULL EntityTypeId, so it cannot meet a null; assignments to this property
        /// are ignored.
        /// </summary>
        public DataSetExportableEntityType EntityType
        {
            get { return (DataSetExportableEntityType)_entityTypeId; }
            set { }
        }

        /// <summary>
        /// Same pattern as EntityType, over the NOT NULL OutputVariableTypeId.
        /// </summary>
        public OutputVariableType OutputVariableType
        {
            get { return (OutputVariableType)_outputVariableTypeId; }
            set { }
        }

        public ScriptLanguage ScriptLanguage
        {
            get
            {
                // Example: a row whose ScriptLanguageId is NULL reads as ScriptLanguage.JScript
                // here, while ScriptLanguageId itself still returns null, so code that checks the
                // id and code that reads this property can see different answers.
                if(!_scriptLanguageId.HasValue) return ScriptLanguage.JScript;    
               return (ScriptLanguage)_scriptLanguageId.Value;   
            }
            
            set { }
        }

        public VariableType VariableType
        {
            // Resolved through VariableType.GetByInt rather than a cast; .Value throws
            // InvalidOperationException before the lookup if VariableTypeId is null.
            get { return VariableType.GetByInt(_variableTypeId.Value); }
            set { }
        }

        public ClassMetadata Metadata
        {
            // Every record returns the same ClassMetadata singleton; the setter discards
            // assignments.
            get { return ClassMetadata.Instance; }
            set { }
        }
        
 		/// <summary>
 		/// Returns the cached _type rather than calling typeof or GetType on each call.
 		/// </summary>
 		public override Type GetEntityType()
         {
             return _type;
         }

        [DebuggerStepThrough]
        public ExportMetaDataColumnDataRecord()
        {
        }
		
		/// <summary>
		/// Clears only the inherited IsModified flag; no field value is touched and no change
		/// notification is raised.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
		}
 
 		public ExportMetaDataColumnDataRecord Clone()
        {
            // MemberwiseClone copies every instance field, including inherited ones, without
            // running any setter, so no change notifications fire and the copy starts with the
            // same modified state as the source.
            var clone = (ExportMetaDataColumnDataRecord)MemberwiseClone();
 
            return clone;
        }

        /// <summary>
        /// Setter pattern shared by every column property below: compare with the stored value, and
        /// only when it differs raise OnPropertyChanging, assign, then raise OnPropertyChanged.
        /// Assigning the same value raises nothing.
        /// </summary>
        [Column(Name = "DataSetOutputVariableId", Storage = "_dataSetOutputVariableId", DbType = "int NOT NULL", CanBeNull = false)]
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

        [Column(Name = "OutputVariableTypeId", Storage = "_outputVariableTypeId", DbType = "int NOT NULL", CanBeNull = false)]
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

        [Column(Name = "ApplyIntervalsMethodId", Storage = "_applyIntervalsMethodId", DbType = "int NOT NULL", CanBeNull = false)]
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
        /// The nullable comparison is lifted: null against null counts as equal and raises nothing,
        /// while null against 3 counts as a change.
        /// </summary>
        [Column(Name = "ScriptLanguageId", Storage = "_scriptLanguageId", DbType = "int")]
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

        [Column(Name = "DisplayOrder", Storage = "_displayOrder", DbType = "int NOT NULL", CanBeNull = false)]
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

        [Column(Name = "VariableGroupId", Storage = "_variableGroupId", DbType = "int")]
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

        [Column(Name = "FieldSize", Storage = "_fieldSize", DbType = "int")]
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

        [Column(Name = "EntityId", Storage = "_entityId", DbType = "int")]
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

        /// <summary>
        /// EntityType casts this value, so changing it changes what EntityType returns; the column
        /// is NOT NULL.
        /// </summary>
        [Column(Name = "EntityTypeId", Storage = "_entityTypeId", DbType = "int NOT NULL", CanBeNull = false)]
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
        /// Nullable column; leaving it null makes the Category getter throw.
        /// </summary>
        [Column(Name = "CategoryId", Storage = "_categoryId", DbType = "int")]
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

        [Column(Name = "DisplayName", Storage = "_displayName", DbType = "varchar(120)")]
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                // The incoming value is normalized by StringUtils before the comparison, so both
                // the change check and the stored field use the normalized string, not what the
                // caller passed. The column holds at most 120 characters, matching the 120 given
                // in ClassMetadata.DisplayName.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_displayName != value)
                {
                    OnPropertyChanging("DisplayName");
                    _displayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        [Column(Name = "DataExportName", Storage = "_dataExportName", DbType = "varchar(80)")]
        public string DataExportName
        {
            get { return _dataExportName; }
            set
            {
                // Same normalization as DisplayName; varchar(80) matches the 80 given in
                // ClassMetadata.DataExportName.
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
        /// Nullable source for the VariableType lookup, which throws when this is null.
        /// </summary>
        [Column(Name = "VariableTypeId", Storage = "_variableTypeId", DbType = "int")]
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
        /// Stored in a tinyint column but exposed as bool?, with null meaning the column is NULL.
        /// </summary>
        [Column(Name = "IncludeMissingValues", Storage = "_includeMissingValues", DbType = "tinyint")]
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

        /// <summary>
        /// varchar(MAX) has no fixed length, and ClassMetadata records 0 for this property.
        /// </summary>
        [Column(Name = "Expression", Storage = "_expression", DbType = "varchar(MAX)")]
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

        /// <summary>
        /// Normalized the same way as the other string columns before the change check.
        /// </summary>
        [Column(Name = "UserDefinedFunctions", Storage = "_userDefinedFunctions", DbType = "varchar(MAX)")]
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

		#region Meta Data Class
		
/// <summary>
/// Describes the mapped columns. Each PropertyMetadata gets the property name, a flag that is true
/// exactly for the NOT NULL columns, and a length: 120 or 80 for the bounded varchar columns, 0 for
/// the varchar(MAX) ones, and null for the rest. The last argument is the CLR type.
/// </summary>
public class ClassMetadata
{
	/// <summary>
	/// Returns the single instance built by the static readonly initializer; the private
	/// constructor keeps other code from creating more.
	/// </summary>
	public static ClassMetadata Instance     { get { return _instance; } }
    
	/// <summary>
	/// Each field shares its name with a mapped property and passes that same name as text, so
	/// adding or renaming a column means updating both places.
	/// </summary>
	public PropertyMetadata DataSetOutputVariableId = new PropertyMetadata("DataSetOutputVariableId" 
                                                                                    , true
                                                                                    , null
                                                                                    , typeof(int)  //Data Type
                                                                                    );

	public PropertyMetadata OutputVariableTypeId = new PropertyMetadata("OutputVariableTypeId" 
                                                                                    , true
                                                                                    , null
                                                                                    , typeof(int)  //Data Type
                                                                                    );

	public PropertyMetadata ApplyIntervalsMethodId = new PropertyMetadata("ApplyIntervalsMethodId" 
                                                                                    , true
                                                                                    , null
                                                                                    , typeof(int)  //Data Type
                                                                                    );

	/// <summary>
	/// The flag is false here because ScriptLanguageId maps to a nullable int column.
	/// </summary>
	public PropertyMetadata ScriptLanguageId = new PropertyMetadata("ScriptLanguageId" 
                                                                                    , false
                                                                                    , null
                                                                                    , typeof(int)  //Data Type
                                                                                    );

	public PropertyMetadata DisplayOrder = new PropertyMetadata("DisplayOrder" 
                                                                                    , true
                                                                                    , null
                                                                                    , typeof(int)  //Data Type
                                                                                    );

	public PropertyMetadata VariableGroupId = new PropertyMetadata("VariableGroupId" 
                                                                                    , false
                                                                                    , null
                                                                                    , typeof(int)  //Data Type
                                                                                    );

	public PropertyMetadata FieldSize = new PropertyMetadata("FieldSize" 
                                                                                    , false
                                                                                    , null
                                                                                    , typeof(int)  //Data Type
                                                                                    );

	public PropertyMetadata EntityId = new PropertyMetadata("EntityId" 
                                                                                    , false
                                                                                    , null
                                                                                    , typeof(int)  //Data Type
                                                                                    );

	public PropertyMetadata EntityTypeId = new PropertyMetadata("EntityTypeId" 
                                                                                    , true
                                                                                    , null
                                                                                    , typeof(int)  //Data Type
                                                                                    );

	public PropertyMetadata CategoryId = new PropertyMetadata("CategoryId" 
                                                                                    , false
                                                                                    , null
                                                                                    , typeof(int)  //Data Type
                                                                                    );

	/// <summary>
	/// 120 mirrors the varchar(120) declared on DisplayName.
	/// </summary>
	public PropertyMetadata DisplayName = new PropertyMetadata("DisplayName" 
                                                                                    , false
                                                                                    , 120
                                                                                    , typeof(string)  //Data Type
                                                                                    );

	public PropertyMetadata DataExportName = new PropertyMetadata("DataExportName" 
                                                                                    , false
                                                                                    , 80
                                                                                    , typeof(string)  //Data Type
                                                                                    );

	public PropertyMetadata VariableTypeId = new PropertyMetadata("VariableTypeId" 
                                                                                    , false
                                                                                    , null
                                                                                    , typeof(int)  //Data Type
                                                                                    );

	/// <summary>
	/// Typed as bool to match the property, though the column itself is tinyint.
	/// </summary>
	public PropertyMetadata IncludeMissingValues = new PropertyMetadata("IncludeMissingValues" 
                                                                                    , false
                                                                                    , null
                                                                                    , typeof(bool)  //Data Type
                                                                                    );

	/// <summary>
	/// Length 0 is given for this varchar(MAX) column, as for UserDefinedFunctions.
	/// </summary>
	public PropertyMetadata Expression = new PropertyMetadata("Expression" 
                                                                                    , false
                                                                                    , 0
                                                                                    , typeof(string)  //Data Type
                                                                                    );

	public PropertyMetadata UserDefinedFunctions = new PropertyMetadata("UserDefinedFunctions" 
                                                                                    , false
                                                                                    , 0
                                                                                    , typeof(string)  //Data Type
                                                                                    );
	
	  /// <summary>
    /// Private Constructor to force clients to use instance
    /// </summary>
	private ClassMetadata()
	{
	}
	
	/// <summary>
	/// Declare a static instance variable
	/// </summary>
	private static readonly ClassMetadata _instance = new ClassMetadata();

}

#endregion Meta Data Class

		private void UpdateChildrensPrimaryKey()
		{
		}

	}
}
