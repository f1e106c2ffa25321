/*
 * Row entity for a variable definition report. Each row carries a variable's display orders,
 * names, prompt and description, size and decimal settings, required and variable type, default
 * and range limits, double data entry flag, group name, and pick-list and missing-value details,
 * each mapped to a column by a LINQ to SQL ColumnAttribute. A ClassMetadata singleton mirrors
 * every column as a PropertyMetadata. Every setter compares with the stored value and raises
 * OnPropertyChanging and OnPropertyChanged from PersistenceBase only on a real change. String
 * setters first normalize through StringUtils, while numeric and bool setters store the value as
 * given.
 */
#region

using System;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

#endregion

namespace CymeVik.Business.Reports
{
    public class VariableDefinitionReportRow : PersistenceBase {
		#region Private members
        /// <summary>
        /// GetEntityType returns this static value, so an instance of a derived class would still
        /// report VariableDefinitionReportRow.
        /// </summary>
        private static readonly Type _type = typeof(VariableDefinitionReportRow);
		private int _variableDisplayOrder;
		private int _variableGroupDisplayOrder;
		private int _categoryId;
		private int _displayOrder;
		private string _variableName;
		private string _dataExportName;
		private string _dataEntryPrompt;
		private string _description;
		/// <summary>
		/// The nullable fields match the columns declared without NOT NULL, and the non-nullable
		/// value fields match the NOT NULL columns.
		/// </summary>
		private int? _fieldSize;
		private short? _decimalPoints;
		private int _requiredTypeId;
		private string _defaultValue;
		private string _maxValue;
		private string _minValue;
		private bool _allowDoubleDataEntry;
		private string _variableGroupName;
		private string _pickListElementName;
		private string _missingValue;
		private double? _pickListElementValue;
		private int _variableTypeId;
		private string _variableType;
		private double? _missingValueBegin;
		private double? _missingValueEnd;
		private int? _isMissingValue;
		#endregion

		#region Public members
		
		public class ClassMetadata
		{				
			public static ClassMetadata Instance { get { return _instance; } }
			/// <summary>
			/// In each entry the second argument is true exactly where the column is NOT NULL. The
			/// third is the varchar length for sized strings and null (default(int?)) for numeric
			/// and bool columns. The type is the non-nullable CLR type, int for int? and double for
			/// double?.
			/// </summary>
			public PropertyMetadata VariableDisplayOrder = new PropertyMetadata("VariableDisplayOrder", true, default(int?), typeof(int), false);
			public PropertyMetadata VariableGroupDisplayOrder = new PropertyMetadata("VariableGroupDisplayOrder", true, default(int?), typeof(int), false);
			public PropertyMetadata CategoryId = new PropertyMetadata("CategoryId", true, default(int?), typeof(int), false);
			public PropertyMetadata DisplayOrder = new PropertyMetadata("DisplayOrder", true, default(int?), typeof(int), false);
			public PropertyMetadata VariableName = new PropertyMetadata("VariableName", true, 80, typeof(string), false);
			public PropertyMetadata DataExportName = new PropertyMetadata("DataExportName", true, 80, typeof(string), false);
			/// <summary>
			/// Here the size is 0, while the column is varchar(Max).
			/// </summary>
			public PropertyMetadata DataEntryPrompt = new PropertyMetadata("DataEntryPrompt", false, 0, typeof(string), false);
			public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string), false);
			public PropertyMetadata FieldSize = new PropertyMetadata("FieldSize", false, default(int?), typeof(int), false);
			public PropertyMetadata DecimalPoints = new PropertyMetadata("DecimalPoints", false, default(int?), typeof(short), false);
			public PropertyMetadata RequiredTypeId = new PropertyMetadata("RequiredTypeId", true, default(int?), typeof(int), false);
			public PropertyMetadata DefaultValue = new PropertyMetadata("DefaultValue", false, 256, typeof(string), false);
			public PropertyMetadata MaxValue = new PropertyMetadata("MaxValue", false, 20, typeof(string), false);
			public PropertyMetadata MinValue = new PropertyMetadata("MinValue", false, 20, typeof(string), false);
			public PropertyMetadata AllowDoubleDataEntry = new PropertyMetadata("AllowDoubleDataEntry", true, default(int?), typeof(bool), false);
			public PropertyMetadata VariableGroupName = new PropertyMetadata("VariableGroupName", true, 80, typeof(string), false);
			public PropertyMetadata PickListElementName = new PropertyMetadata("PickListElementName", false, 256, typeof(string), false);
			public PropertyMetadata MissingValue = new PropertyMetadata("MissingValue", false, 120, typeof(string), false);
			public PropertyMetadata PickListElementValue = new PropertyMetadata("PickListElementValue", false, default(int?), typeof(double), false);
			public PropertyMetadata VariableTypeId = new PropertyMetadata("VariableTypeId", true, default(int?), typeof(int), false);
			public PropertyMetadata VariableType = new PropertyMetadata("VariableType", true, 25, typeof(string), false);
			public PropertyMetadata MissingValueBegin = new PropertyMetadata("MissingValueBegin", false, default(int?), typeof(double), false);
			public PropertyMetadata MissingValueEnd = new PropertyMetadata("MissingValueEnd", false, default(int?), typeof(double), false);
			public PropertyMetadata IsMissingValue = new PropertyMetadata("IsMissingValue", false, default(int?), typeof(int), false);
			private ClassMetadata(){}
			private static readonly ClassMetadata _instance = new ClassMetadata();
		} 
		#endregion
		
		/// <summary>
		/// The empty setter ignores assignments, so all rows share the single ClassMetadata
		/// instance.
		/// </summary>
		public ClassMetadata Metadata { get { return ClassMetadata.Instance; } set {} }
		public override System.Type GetEntityType() { return _type; }

        #region Constructor

        [System.Diagnostics.DebuggerStepThrough]
        public VariableDefinitionReportRow()
		{
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Reset only clears the IsModified flag; field values are left as they are.
		/// </summary>
		public void Reset() {IsModified = false;}
		/// <summary>
		/// MemberwiseClone makes a shallow copy; every declared field is a value type, a nullable
		/// struct or a string, so setting a property on the clone leaves the original unchanged.
		/// </summary>
		public VariableDefinitionReportRow Clone() { return (VariableDefinitionReportRow) MemberwiseClone();}
		#endregion
						
		#region Public Properties

		#region VariableDisplayOrder Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_variableDisplayOrder", Name="VariableDisplayOrder", DbType="int NOT NULL", CanBeNull=false)]
		public int VariableDisplayOrder
		{
			get { return _variableDisplayOrder; }
			
			set
			{
				// Plain int comparison with no range check, so negative or zero display orders are
				// stored as given.
				if (_variableDisplayOrder != value)
				{
					OnPropertyChanging("VariableDisplayOrder");
					_variableDisplayOrder = value;
					OnPropertyChanged("VariableDisplayOrder");
				}
			}
		}
		#endregion
		
		#region VariableGroupDisplayOrder Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_variableGroupDisplayOrder", Name="VariableGroupDisplayOrder", DbType="int NOT NULL", CanBeNull=false)]
		public int VariableGroupDisplayOrder
		{
			get { return _variableGroupDisplayOrder; }
			
			set
			{
				// VariableGroupDisplayOrder is kept apart from VariableDisplayOrder and
				// DisplayOrder, and each setter checks only its own field.
				if (_variableGroupDisplayOrder != value)
				{
					OnPropertyChanging("VariableGroupDisplayOrder");
					_variableGroupDisplayOrder = value;
					OnPropertyChanged("VariableGroupDisplayOrder");
				}
			}
		}
		#endregion
		
		#region CategoryId Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_categoryId", Name="CategoryId", DbType="int NOT NULL", CanBeNull=false)]
		public int CategoryId
		{
			get { return _categoryId; }
			
			set
			{
				// CategoryId is stored as given; nothing here checks it against any category.
				if (_categoryId != value)
				{
					OnPropertyChanging("CategoryId");
					_categoryId = value;
					OnPropertyChanged("CategoryId");
				}
			}
		}
		#endregion
		
		#region DisplayOrder Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_displayOrder", Name="DisplayOrder", DbType="int NOT NULL", CanBeNull=false)]
		public int DisplayOrder
		{
			get { return _displayOrder; }
			
			set
			{
				// DisplayOrder is a third ordering value, distinct from the variable and group
				// orders, with the same unchecked int setter.
				if (_displayOrder != value)
				{
					OnPropertyChanging("DisplayOrder");
					_displayOrder = value;
					OnPropertyChanged("DisplayOrder");
				}
			}
		}
		#endregion
		
		#region VariableName Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_variableName", Name="VariableName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string VariableName
		{
			get { return _variableName; }
			
			set
			{				
				// Normalized before comparing, so assigning text that normalizes to the current
				// name fires no events; the setter does not check the length against varchar(80).
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_variableName != value)
				{
					OnPropertyChanging("VariableName");
					_variableName = value;
					OnPropertyChanged("VariableName");
				}
			}
		}
		#endregion
		
		#region DataExportName Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_dataExportName", Name="DataExportName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string DataExportName
		{
			get { return _dataExportName; }
			
			set
			{				
				// DataExportName follows the same normalize-then-compare rule as VariableName and
				// has the same varchar(80) NOT NULL column shape.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_dataExportName != value)
				{
					OnPropertyChanging("DataExportName");
					_dataExportName = value;
					OnPropertyChanged("DataExportName");
				}
			}
		}
		#endregion
		
		#region DataEntryPrompt Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_dataEntryPrompt", Name="DataEntryPrompt", DbType="varchar(Max)")]
		public string DataEntryPrompt
		{
			get { return _dataEntryPrompt; }
			
			set
			{				
				// The prompt column is varchar(Max), which makes this the one string here with no
				// fixed length in its DbType.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_dataEntryPrompt != value)
				{
					OnPropertyChanging("DataEntryPrompt");
					_dataEntryPrompt = value;
					OnPropertyChanged("DataEntryPrompt");
				}
			}
		}
		#endregion
		
		#region Description Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_description", Name="Description", DbType="varchar(500)")]
		public string Description
		{
			get { return _description; }
			
			set
			{				
				// Description maps to varchar(500) without NOT NULL, so null is a valid stored
				// value.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_description != value)
				{
					OnPropertyChanging("Description");
					_description = value;
					OnPropertyChanged("Description");
				}
			}
		}
		#endregion
		
		#region FieldSize Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_fieldSize", Name="FieldSize", DbType="int")]
		public int? FieldSize
		{
			get { return _fieldSize; }
			
			set
			{
				// Lifted comparison on int?: null against null is equal and raises nothing, while
				// null against 0 counts as a change, so clearing a size of 0 to null fires events.
				if (_fieldSize != value)
				{
					OnPropertyChanging("FieldSize");
					_fieldSize = value;
					OnPropertyChanged("FieldSize");
				}
			}
		}
		#endregion
		
		#region DecimalPoints Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_decimalPoints", Name="DecimalPoints", DbType="smallint")]
		public short? DecimalPoints
		{
			get { return _decimalPoints; }
			
			set
			{
				// DecimalPoints is short? to match the smallint column, and the same lifted null
				// comparison as FieldSize applies.
				if (_decimalPoints != value)
				{
					OnPropertyChanging("DecimalPoints");
					_decimalPoints = value;
					OnPropertyChanged("DecimalPoints");
				}
			}
		}
		#endregion
		
		#region RequiredTypeId Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_requiredTypeId", Name="RequiredTypeId", DbType="int NOT NULL", CanBeNull=false)]
		public int RequiredTypeId
		{
			get { return _requiredTypeId; }
			
			set
			{
				// Held as an id only; unlike VariableTypeId, the row carries no text column for
				// the required type.
				if (_requiredTypeId != value)
				{
					OnPropertyChanging("RequiredTypeId");
					_requiredTypeId = value;
					OnPropertyChanged("RequiredTypeId");
				}
			}
		}
		#endregion
		
		#region DefaultValue Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_defaultValue", Name="DefaultValue", DbType="varchar(256)")]
		public string DefaultValue
		{
			get { return _defaultValue; }
			
			set
			{				
				// DefaultValue, MaxValue and MinValue are strings, not numbers, so limits stay as
				// text and no numeric comparison between them happens here.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_defaultValue != value)
				{
					OnPropertyChanging("DefaultValue");
					_defaultValue = value;
					OnPropertyChanged("DefaultValue");
				}
			}
		}
		#endregion
		
		#region MaxValue Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_maxValue", Name="MaxValue", DbType="varchar(20)")]
		public string MaxValue
		{
			get { return _maxValue; }
			
			set
			{				
				// The column is varchar(20); the setter neither parses the value nor compares it
				// with MinValue.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_maxValue != value)
				{
					OnPropertyChanging("MaxValue");
					_maxValue = value;
					OnPropertyChanged("MaxValue");
				}
			}
		}
		#endregion
		
		#region MinValue Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_minValue", Name="MinValue", DbType="varchar(20)")]
		public string MinValue
		{
			get { return _minValue; }
			
			set
			{				
				value = StringUtils.TrimAndNullOutEmptyString(value);
				// MinValue mirrors MaxValue: varchar(20), normalized, and never compared with
				// MaxValue.
				if (_minValue != value)
				{
					OnPropertyChanging("MinValue");
					_minValue = value;
					OnPropertyChanged("MinValue");
				}
			}
		}
		#endregion
		
		#region AllowDoubleDataEntry Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_allowDoubleDataEntry", Name="AllowDoubleDataEntry", DbType="bit NOT NULL", CanBeNull=false)]
		public bool AllowDoubleDataEntry
		{
			get { return _allowDoubleDataEntry; }
			
			set
			{
				// bool maps to the bit NOT NULL column, and a new row starts at false until set.
				if (_allowDoubleDataEntry != value)
				{
					OnPropertyChanging("AllowDoubleDataEntry");
					_allowDoubleDataEntry = value;
					OnPropertyChanged("AllowDoubleDataEntry");
				}
			}
		}
		#endregion
		
		#region VariableGroupName Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_variableGroupName", Name="VariableGroupName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string VariableGroupName
		{
			get { return _variableGroupName; }
			
			set
			{				
				// The group name is required (NOT NULL) and is carried on each row alongside
				// VariableGroupDisplayOrder.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_variableGroupName != value)
				{
					OnPropertyChanging("VariableGroupName");
					_variableGroupName = value;
					OnPropertyChanged("VariableGroupName");
				}
			}
		}
		#endregion
		
		#region PickListElementName Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_pickListElementName", Name="PickListElementName", DbType="varchar(256)")]
		public string PickListElementName
		{
			get { return _pickListElementName; }
			
			set
			{				
				// Optional varchar(256), nullable like PickListElementValue, which holds the
				// numeric side of the pick-list element.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_pickListElementName != value)
				{
					OnPropertyChanging("PickListElementName");
					_pickListElementName = value;
					OnPropertyChanged("PickListElementName");
				}
			}
		}
		#endregion
		
		#region MissingValue Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_missingValue", Name="MissingValue", DbType="varchar(120)")]
		public string MissingValue
		{
			get { return _missingValue; }
			
			set
			{				
				// MissingValue is text (varchar(120)), separate from the numeric MissingValueBegin
				// and MissingValueEnd bounds below.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_missingValue != value)
				{
					OnPropertyChanging("MissingValue");
					_missingValue = value;
					OnPropertyChanged("MissingValue");
				}
			}
		}
		#endregion
		
		#region PickListElementValue Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_pickListElementValue", Name="PickListElementValue", DbType="decimal")]
		public double? PickListElementValue
		{
			get { return _pickListElementValue; }
			
			set
			{
				// A double mapped to a decimal column; the comparison is exact, so assigning 0.1 +
				// 0.2 over a stored 0.3 counts as a change and fires events.
				if (_pickListElementValue != value)
				{
					OnPropertyChanging("PickListElementValue");
					_pickListElementValue = value;
					OnPropertyChanged("PickListElementValue");
				}
			}
		}
		#endregion
		
		#region VariableTypeId Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_variableTypeId", Name="VariableTypeId", DbType="int NOT NULL", CanBeNull=false)]
		public int VariableTypeId
		{
			get { return _variableTypeId; }
			
			set
			{
				// Id paired with the VariableType text below; the setter does not check that the
				// two agree.
				if (_variableTypeId != value)
				{
					OnPropertyChanging("VariableTypeId");
					_variableTypeId = value;
					OnPropertyChanged("VariableTypeId");
				}
			}
		}
		#endregion
		
		#region VariableType Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_variableType", Name="VariableType", DbType="varchar(25) NOT NULL", CanBeNull=false)]
		public string VariableType
		{
			get { return _variableType; }
			
			set
			{				
				// Required varchar(25), normalized like the other strings before the comparison.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_variableType != value)
				{
					OnPropertyChanging("VariableType");
					_variableType = value;
					OnPropertyChanged("VariableType");
				}
			}
		}
		#endregion
		
		#region MissingValueBegin Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_missingValueBegin", Name="MissingValueBegin", DbType="decimal")]
		public double? MissingValueBegin
		{
			get { return _missingValueBegin; }
			
			set
			{
				// Begin and End are set independently, and nothing here checks that Begin is not
				// above End.
				if (_missingValueBegin != value)
				{
					OnPropertyChanging("MissingValueBegin");
					_missingValueBegin = value;
					OnPropertyChanged("MissingValueBegin");
				}
			}
		}
		#endregion
		
		#region MissingValueEnd Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_missingValueEnd", Name="MissingValueEnd", DbType="decimal")]
		public double? MissingValueEnd
		{
			get { return _missingValueEnd; }
			
			set
			{
				// End is compared on its own, so setting End before Begin fires events for End
				// alone.
				if (_missingValueEnd != value)
				{
					OnPropertyChanging("MissingValueEnd");
					_missingValueEnd = value;
					OnPropertyChanged("MissingValueEnd");
				}
			}
		}
		#endregion
		
		#region IsMissingValue Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_isMissingValue", Name="IsMissingValue", DbType="int")]
		public int? IsMissingValue
		{
			get { return _isMissingValue; }
			
			set
			{
				// Nullable int rather than bool: any int, not only 0 or 1, is accepted, and null
				// counts as different from 0.
				if (_isMissingValue != value)
				{
					OnPropertyChanging("IsMissingValue");
					_isMissingValue = value;
					OnPropertyChanged("IsMissingValue");
				}
			}
		}
		#endregion
		#endregion
			}
}
