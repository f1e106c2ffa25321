#pragma warning disable 1591

namespace CymeVik.Business.VariableGroups
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.ComponentModel;
	using CymeVik.Common.Core.Utils;
	using CymeVik.Common.Core.Entities;
	using CymeVik.Business.Core;

	/// <summary>
	/// Binds the class to dbo.Variable. Because each Column attribute names a Storage field, LINQ
	/// to SQL writes queried rows straight into those fields instead of calling the setters. Values
	/// loaded from the database therefore skip the string helper and raise no change notifications;
	/// only assignments made in code go through the guards below.
	/// </summary>
	[Table(Name="dbo.Variable")]
	public class Variable : PersistenceBase
	{
		#region Constructors
		/// <summary>
		/// The debugger steps over this empty constructor. It leaves every field at its CLR default
		/// (0, false, null, DateTime.MinValue) until code assigns the properties or LINQ to SQL
		/// fills the fields from a row.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public Variable() { }
		#endregion

		#region Properties
		private int _variableIdentity;
		/// <summary>
		/// Identity primary key. With IsDbGenerated set, LINQ to SQL leaves this column out of
		/// INSERT statements and reads the generated value back after SubmitChanges. A newly
		/// constructed entity holds 0 here until then, unless code has assigned a value.
		/// </summary>
		[Column(Storage="_variableIdentity", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int VariableIdentity {
			get { return _variableIdentity; }
			set
			{
				// Without this guard, reassigning the current key would still raise the
				// notification pair. When the value does differ, OnPropertyChanging runs while the
				// old value is still in the field and OnPropertyChanged runs after the assignment.
				// Code reacting to the first call therefore still sees the old key, and code
				// reacting to the second sees the new one.
				if (_variableIdentity != value)
				{
				    OnPropertyChanging("VariableIdentity");
					_variableIdentity = value;
					UpdateChildrensPrimaryKey();
				    OnPropertyChanged("VariableIdentity");
				}
			}
		}

		private int _variableId;
		/// <summary>
		/// A plain int column that is separate from the identity key above; the database does not
		/// generate it, so code must set it before insert.
		/// </summary>
		[Column(Storage="_variableId", DbType="int NOT NULL", CanBeNull=false)]
		public int VariableId {
			get { return _variableId; }
			set
			{
				if (_variableId != value)
				{
				    OnPropertyChanging("VariableId");
					_variableId = value;
				    OnPropertyChanged("VariableId");
				}
			}
		}

		private int _revision;
		[Column(Storage="_revision", DbType="int NOT NULL", CanBeNull=false)]
		public int Revision {
			get { return _revision; }
			set
			{
				if (_revision != value)
				{
				    OnPropertyChanging("Revision");
					_revision = value;
				    OnPropertyChanged("Revision");
				}
			}
		}

		private int _variableTypeId;
		[Column(Storage="_variableTypeId", DbType="int NOT NULL", CanBeNull=false)]
		public int VariableTypeId {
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

		private int _variableGroupIdentity;
		/// <summary>
		/// A plain int column with no Association attribute. LINQ to SQL loads only the number
		/// here, not a related group object.
		/// </summary>
		[Column(Storage="_variableGroupIdentity", DbType="int NOT NULL", CanBeNull=false)]
		public int VariableGroupIdentity {
			get { return _variableGroupIdentity; }
			set
			{
				if (_variableGroupIdentity != value)
				{
				    OnPropertyChanging("VariableGroupIdentity");
					_variableGroupIdentity = value;
				    OnPropertyChanged("VariableGroupIdentity");
				}
			}
		}

		private int _displayOrder;
		[Column(Storage="_displayOrder", DbType="int NOT NULL", CanBeNull=false)]
		public int DisplayOrder {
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

		private string _variableName;
		/// <summary>
		/// The varchar(80) size is recorded only in this attribute and in the matching
		/// ClassMetadata length of 80. The setter does not check length.
		/// </summary>
		[Column(Storage="_variableName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string VariableName {
			get { return _variableName; }
			set {
			    // The helper runs before the guard. An input whose helper result equals the stored
			    // value raises no notifications, and the field never holds the raw input, only the
			    // helper's result.
			    value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_variableName != value)
				{
				    OnPropertyChanging("VariableName");
					_variableName = value;
				    OnPropertyChanged("VariableName");
				}
			}
		}

		private string _dataExportName;
		[Column(Storage="_dataExportName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string DataExportName {
			get { return _dataExportName; }
			set {
			    value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_dataExportName != value)
				{
				    OnPropertyChanging("DataExportName");
					_dataExportName = value;
				    OnPropertyChanged("DataExportName");
				}
			}
		}

		private string _dataEntryPrompt;
		/// <summary>
		/// A nullable varchar(MAX) column. ClassMetadata lists it with length 0 and a false flag,
		/// unlike the NOT NULL, length-80 name columns above.
		/// </summary>
		[Column(Storage="_dataEntryPrompt", DbType="varchar(MAX)")]
		public string DataEntryPrompt {
			get { return _dataEntryPrompt; }
			set {
			    value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_dataEntryPrompt != value)
				{
				    OnPropertyChanging("DataEntryPrompt");
					_dataEntryPrompt = value;
				    OnPropertyChanged("DataEntryPrompt");
				}
			}
		}

		private string _description;
		[Column(Storage="_description", DbType="varchar(500)")]
		public string Description {
			get { return _description; }
			set {
			    value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_description != value)
				{
				    OnPropertyChanging("Description");
					_description = value;
				    OnPropertyChanged("Description");
				}
			}
		}

		private int _layoutTemplateId;
		[Column(Storage="_layoutTemplateId", DbType="int NOT NULL", CanBeNull=false)]
		public int LayoutTemplateId {
			get { return _layoutTemplateId; }
			set
			{
				if (_layoutTemplateId != value)
				{
				    OnPropertyChanging("LayoutTemplateId");
					_layoutTemplateId = value;
				    OnPropertyChanged("LayoutTemplateId");
				}
			}
		}

		private string _layoutTemplate;
		[Column(Storage="_layoutTemplate", DbType="varchar(MAX)")]
		public string LayoutTemplate {
			get { return _layoutTemplate; }
			set {
			    value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_layoutTemplate != value)
				{
				    OnPropertyChanging("LayoutTemplate");
					_layoutTemplate = value;
				    OnPropertyChanged("LayoutTemplate");
				}
			}
		}

		private int? _scaleOfMeasurementId;
		/// <summary>
		/// A nullable int column; null means no value is stored in the row.
		/// </summary>
		[Column(Storage="_scaleOfMeasurementId", DbType="int")]
		public int? ScaleOfMeasurementId {
			get { return _scaleOfMeasurementId; }
			set
			{
				// The lifted != treats two nulls as equal and null against a number as different.
				// For example, assigning null when the field is already null is silent, while
				// changing 5 to null raises both notifications.
				if (_scaleOfMeasurementId != value)
				{
				    OnPropertyChanging("ScaleOfMeasurementId");
					_scaleOfMeasurementId = value;
				    OnPropertyChanged("ScaleOfMeasurementId");
				}
			}
		}

		private int? _fieldSize;
		[Column(Storage="_fieldSize", DbType="int")]
		public int? FieldSize {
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

		private short? _decimalPoints;
		/// <summary>
		/// Maps to smallint, so the CLR type is short?. ClassMetadata registers it as
		/// typeof(short).
		/// </summary>
		[Column(Storage="_decimalPoints", DbType="smallint")]
		public short? DecimalPoints {
			get { return _decimalPoints; }
			set
			{
				if (_decimalPoints != value)
				{
				    OnPropertyChanging("DecimalPoints");
					_decimalPoints = value;
				    OnPropertyChanged("DecimalPoints");
				}
			}
		}

		private string _minValue;
		/// <summary>
		/// Limits are kept as text in a varchar(20) column rather than as numbers. Nothing here
		/// parses them or checks the 20-character size.
		/// </summary>
		[Column(Storage="_minValue", DbType="varchar(20)")]
		public string MinValue {
			get { return _minValue; }
			set {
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
		[Column(Storage="_maxValue", DbType="varchar(20)")]
		public string MaxValue {
			get { return _maxValue; }
			set {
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
		/// <summary>
		/// A varchar(256) column, the widest bounded string here; its ClassMetadata length is 256.
		/// </summary>
		[Column(Storage="_defaultValue", DbType="varchar(256)")]
		public string DefaultValue {
			get { return _defaultValue; }
			set {
			    value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_defaultValue != value)
				{
				    OnPropertyChanging("DefaultValue");
					_defaultValue = value;
				    OnPropertyChanged("DefaultValue");
				}
			}
		}

		private string _answerControlSuffix;
		[Column(Storage="_answerControlSuffix", DbType="varchar(80)")]
		public string AnswerControlSuffix {
			get { return _answerControlSuffix; }
			set {
			    value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_answerControlSuffix != value)
				{
				    OnPropertyChanging("AnswerControlSuffix");
					_answerControlSuffix = value;
				    OnPropertyChanged("AnswerControlSuffix");
				}
			}
		}

		private bool _includeMissingValuesForExpression;
		/// <summary>
		/// The CLR bool maps to a tinyint NOT NULL column, as do the other NOT NULL flags here
		/// except SubjectSearchParameter, which uses bit.
		/// </summary>
		[Column(Storage="_includeMissingValuesForExpression", DbType="tinyint NOT NULL", CanBeNull=false)]
		public bool IncludeMissingValuesForExpression {
			get { return _includeMissingValuesForExpression; }
			set
			{
				if (_includeMissingValuesForExpression != value)
				{
				    OnPropertyChanging("IncludeMissingValuesForExpression");
					_includeMissingValuesForExpression = value;
				    OnPropertyChanged("IncludeMissingValuesForExpression");
				}
			}
		}

		private int _requiredTypeId;
		[Column(Storage="_requiredTypeId", DbType="int NOT NULL", CanBeNull=false)]
		public int RequiredTypeId {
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

		private bool _isActive;
		[Column(Storage="_isActive", DbType="tinyint NOT NULL", CanBeNull=false)]
		public bool IsActive {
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

		private bool _isExportable;
		[Column(Storage="_isExportable", DbType="tinyint NOT NULL", CanBeNull=false)]
		public bool IsExportable {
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

		private bool _displayRequiredFieldIndicator;
		[Column(Storage="_displayRequiredFieldIndicator", DbType="tinyint NOT NULL", CanBeNull=false)]
		public bool DisplayRequiredFieldIndicator {
			get { return _displayRequiredFieldIndicator; }
			set
			{
				if (_displayRequiredFieldIndicator != value)
				{
				    OnPropertyChanging("DisplayRequiredFieldIndicator");
					_displayRequiredFieldIndicator = value;
				    OnPropertyChanged("DisplayRequiredFieldIndicator");
				}
			}
		}

		private bool _allowDoubleDataEntry;
		[Column(Storage="_allowDoubleDataEntry", DbType="tinyint NOT NULL", CanBeNull=false)]
		public bool AllowDoubleDataEntry {
			get { return _allowDoubleDataEntry; }
			set
			{
				if (_allowDoubleDataEntry != value)
				{
				    OnPropertyChanging("AllowDoubleDataEntry");
					_allowDoubleDataEntry = value;
				    OnPropertyChanged("AllowDoubleDataEntry");
				}
			}
		}

		private bool _subjectSearchParameter;
		/// <summary>
		/// The one boolean column declared as bit rather than tinyint.
		/// </summary>
		[Column(Storage="_subjectSearchParameter", DbType="bit NOT NULL", CanBeNull=false)]
		public bool SubjectSearchParameter {
			get { return _subjectSearchParameter; }
			set
			{
				if (_subjectSearchParameter != value)
				{
				    OnPropertyChanging("SubjectSearchParameter");
					_subjectSearchParameter = value;
				    OnPropertyChanged("SubjectSearchParameter");
				}
			}
		}

		private int? _numberOfTextLines;
		/// <summary>
		/// This and the width, column-width and indent properties below are nullable int columns
		/// that share the same setter pattern. null and a number always count as different values
		/// there.
		/// </summary>
		[Column(Storage="_numberOfTextLines", DbType="int")]
		public int? NumberOfTextLines {
			get { return _numberOfTextLines; }
			set
			{
				if (_numberOfTextLines != value)
				{
				    OnPropertyChanging("NumberOfTextLines");
					_numberOfTextLines = value;
				    OnPropertyChanged("NumberOfTextLines");
				}
			}
		}

		private int? _answerWidth;
		[Column(Storage="_answerWidth", DbType="int")]
		public int? AnswerWidth {
			get { return _answerWidth; }
			set
			{
				if (_answerWidth != value)
				{
				    OnPropertyChanging("AnswerWidth");
					_answerWidth = value;
				    OnPropertyChanged("AnswerWidth");
				}
			}
		}

		private int? _promptWidth;
		[Column(Storage="_promptWidth", DbType="int")]
		public int? PromptWidth {
			get { return _promptWidth; }
			set
			{
				if (_promptWidth != value)
				{
				    OnPropertyChanging("PromptWidth");
					_promptWidth = value;
				    OnPropertyChanged("PromptWidth");
				}
			}
		}

		private int? _leftColumnWidth;
		[Column(Storage="_leftColumnWidth", DbType="int")]
		public int? LeftColumnWidth {
			get { return _leftColumnWidth; }
			set
			{
				if (_leftColumnWidth != value)
				{
				    OnPropertyChanging("LeftColumnWidth");
					_leftColumnWidth = value;
				    OnPropertyChanged("LeftColumnWidth");
				}
			}
		}

		private int? _rightColumnWidth;
		[Column(Storage="_rightColumnWidth", DbType="int")]
		public int? RightColumnWidth {
			get { return _rightColumnWidth; }
			set
			{
				if (_rightColumnWidth != value)
				{
				    OnPropertyChanging("RightColumnWidth");
					_rightColumnWidth = value;
				    OnPropertyChanged("RightColumnWidth");
				}
			    }
		}

		private bool _notNumbered;
		[Column(Storage="_notNumbered", DbType="tinyint NOT NULL", CanBeNull=false)]
		public bool NotNumbered {
			get { return _notNumbered; }
			set
			{
				if (_notNumbered != value)
				{
				    OnPropertyChanging("NotNumbered");
					_notNumbered = value;
				    OnPropertyChanged("NotNumbered");
				}
			}
		}

		private int? _indentLevel;
		[Column(Storage="_indentLevel", DbType="int")]
		public int? IndentLevel {
			get { return _indentLevel; }
			set
			{
				if (_indentLevel != value)
				{
				    OnPropertyChanging("IndentLevel");
					_indentLevel = value;
				    OnPropertyChanged("IndentLevel");
				}
			}
		}

		private string _cssClass;
		[Column(Storage="_cssClass", DbType="varchar(80)")]
		public string CssClass {
			get { return _cssClass; }
			set {
			    value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_cssClass != value)
				{
				    OnPropertyChanging("CssClass");
					_cssClass = value;
				    OnPropertyChanged("CssClass");
				}
			}
		}

		private string _ownedBy;
		/// <summary>
		/// A varchar(20) column. The same helper normalizes it, so the equality guard compares the
		/// normalized form.
		/// </summary>
		[Column(Storage="_ownedBy", DbType="varchar(20)")]
		public string OwnedBy {
			get { return _ownedBy; }
			set {
			    value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_ownedBy != value)
				{
				    OnPropertyChanging("OwnedBy");
					_ownedBy = value;
				    OnPropertyChanged("OwnedBy");
				}
			}
		}

		private long? _publicId;
		/// <summary>
		/// Maps to bigint, so the CLR type is long? and ClassMetadata registers typeof(long).
		/// </summary>
		[Column(Storage="_publicId", DbType="bigint")]
		public long? PublicId {
			get { return _publicId; }
			set
			{
				if (_publicId != value)
				{
				    OnPropertyChanging("PublicId");
					_publicId = value;
				    OnPropertyChanged("PublicId");
				}
			}
		}

		private decimal? _version;
		/// <summary>
		/// Stored as decimal(11,3), which allows up to eight digits before the point and three
		/// after.
		/// </summary>
		[Column(Storage="_version", DbType="decimal(11,3)")]
		public decimal? Version {
			get { return _version; }
			set
			{
				// Decimal equality compares numeric value, not scale. With 2.5 stored, assigning
				// 2.500m counts as equal, so no notifications fire and the field keeps the 2.5
				// value with its original scale.
				if (_version != value)
				{
				    OnPropertyChanging("Version");
					_version = value;
				    OnPropertyChanged("Version");
				}
			}
		}

		private int _lastUpdateUserId;
		/// <summary>
		/// A NOT NULL int. The setter does not fill it, so code must assign it before insert.
		/// </summary>
		[Column(Storage="_lastUpdateUserId", DbType="int NOT NULL", CanBeNull=false)]
		public int LastUpdateUserId {
			get { return _lastUpdateUserId; }
			set
			{
				if (_lastUpdateUserId != value)
				{
				    OnPropertyChanging("LastUpdateUserId");
					_lastUpdateUserId = value;
				    OnPropertyChanged("LastUpdateUserId");
				}
			}
		}

		private DateTime _lastUpdateDate;
		[Column(Storage="_lastUpdateDate", DbType="datetime NOT NULL", CanBeNull=false)]
		public DateTime LastUpdateDate {
			get { return _lastUpdateDate; }
			set
			{
				// DateTime equality compares ticks only. Assigning the same instant with a
				// different DateTimeKind counts as no change, and the stored Kind stays as it was.
				if (_lastUpdateDate != value)
				{
				    OnPropertyChanging("LastUpdateDate");
					_lastUpdateDate = value;
				    OnPropertyChanged("LastUpdateDate");
				}
			}
		}

		#endregion

		#region ClassMetadata
		/// <summary>
		/// Holds one descriptor per listed column in a single shared object. Each PropertyMetadata
		/// gets the property name and a flag that, in these entries, is true exactly where the
		/// column is NOT NULL. It also gets a length that matches the varchar size and is null for
		/// non-string columns, plus the CLR type without the nullable wrapper. For example,
		/// ScaleOfMeasurementId is int? on the entity but is registered as typeof(int).
		/// </summary>
		public class ClassMetadata
		{
			/// <summary>
			/// Only the static _instance is returned, so every caller shares the same descriptor
			/// objects.
			/// </summary>
			public static ClassMetadata Instance { get { return _instance; } }

			/// <summary>
			/// These are public instance fields. Because only one ClassMetadata is ever created,
			/// each PropertyMetadata object here is also created exactly once.
			/// </summary>
			public PropertyMetadata VariableIdentity = new PropertyMetadata("VariableIdentity", true, null, typeof(int));
			public PropertyMetadata VariableId = new PropertyMetadata("VariableId", true, null, typeof(int));
			public PropertyMetadata Revision = new PropertyMetadata("Revision", true, null, typeof(int));
			public PropertyMetadata VariableTypeId = new PropertyMetadata("VariableTypeId", true, null, typeof(int));
			public PropertyMetadata VariableGroupIdentity = new PropertyMetadata("VariableGroupIdentity", true, null, typeof(int));
			public PropertyMetadata DisplayOrder = new PropertyMetadata("DisplayOrder", true, null, typeof(int));
			public PropertyMetadata VariableName = new PropertyMetadata("VariableName", true, 80, typeof(string));
			public PropertyMetadata DataExportName = new PropertyMetadata("DataExportName", true, 80, typeof(string));
			/// <summary>
			/// Length 0 appears only for the two varchar(MAX) columns, DataEntryPrompt and
			/// LayoutTemplate; the bounded strings carry their varchar size instead.
			/// </summary>
			public PropertyMetadata DataEntryPrompt = new PropertyMetadata("DataEntryPrompt", false, 0, typeof(string));
			public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string));
			public PropertyMetadata LayoutTemplateId = new PropertyMetadata("LayoutTemplateId", true, null, typeof(int));
			public PropertyMetadata LayoutTemplate = new PropertyMetadata("LayoutTemplate", false, 0, typeof(string));
			public PropertyMetadata ScaleOfMeasurementId = new PropertyMetadata("ScaleOfMeasurementId", false, null, typeof(int));
			public PropertyMetadata FieldSize = new PropertyMetadata("FieldSize", false, null, typeof(int));
			public PropertyMetadata DecimalPoints = new PropertyMetadata("DecimalPoints", false, null, typeof(short));
			public PropertyMetadata MinValue = new PropertyMetadata("MinValue", false, 20, typeof(string));
			public PropertyMetadata MaxValue = new PropertyMetadata("MaxValue", false, 20, typeof(string));
			public PropertyMetadata DefaultValue = new PropertyMetadata("DefaultValue", false, 256, typeof(string));
			public PropertyMetadata AnswerControlSuffix = new PropertyMetadata("AnswerControlSuffix", false, 80, typeof(string));
			public PropertyMetadata IncludeMissingValuesForExpression = new PropertyMetadata("IncludeMissingValuesForExpression", true, null, typeof(bool));
			public PropertyMetadata RequiredTypeId = new PropertyMetadata("RequiredTypeId", true, null, typeof(int));
			public PropertyMetadata IsActive = new PropertyMetadata("IsActive", true, null, typeof(bool));
			public PropertyMetadata IsExportable = new PropertyMetadata("IsExportable", true, null, typeof(bool));
			public PropertyMetadata DisplayRequiredFieldIndicator = new PropertyMetadata("DisplayRequiredFieldIndicator", true, null, typeof(bool));
			public PropertyMetadata AllowDoubleDataEntry = new PropertyMetadata("AllowDoubleDataEntry", true, null, typeof(bool));
			public PropertyMetadata NumberOfTextLines = new PropertyMetadata("NumberOfTextLines", false, null, typeof(int));
			public PropertyMetadata AnswerWidth = new PropertyMetadata("AnswerWidth", false, null, typeof(int));
			public PropertyMetadata PromptWidth = new PropertyMetadata("PromptWidth", false, null, typeof(int));
			public PropertyMetadata LeftColumnWidth = new PropertyMetadata("LeftColumnWidth", false, null, typeof(int));
			public PropertyMetadata RightColumnWidth = new PropertyMetadata("RightColumnWidth", false, null, typeof(int));
			public PropertyMetadata NotNumbered = new PropertyMetadata("NotNumbered", true, null, typeof(bool));
			public PropertyMetadata IndentLevel = new PropertyMetadata("IndentLevel", false, null, typeof(int));
			public PropertyMetadata CssClass = new PropertyMetadata("CssClass", false, 80, typeof(string));
			public PropertyMetadata OwnedBy = new PropertyMetadata("OwnedBy", false, 20, typeof(string));
			public PropertyMetadata PublicId = new PropertyMetadata("PublicId", false, null, typeof(long));
			public PropertyMetadata Version = new PropertyMetadata("Version", false, null, typeof(decimal));
			public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int));
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime));

			/// <summary>
			/// The private constructor stops outside code from creating a second instance, which
			/// keeps the singleton in _instance the only one.
			/// </summary>
			private ClassMetadata() { }

			/// <summary>
			/// Created once when the type is initialized. Because it is readonly, the Instance
			/// getter always returns this same object.
			/// </summary>
			private static readonly ClassMetadata _instance = new ClassMetadata();
		}
		/// <summary>
		/// An instance-level path to the shared singleton, so every Variable returns the identical
		/// ClassMetadata object.
		/// </summary>
		public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }
		/// <summary>
		/// Returns the cached typeof(Variable). A subclass instance would still report Variable
		/// here, unlike GetType().
		/// </summary>
		public override Type GetEntityType() { return _type; }
		private static readonly Type _type = typeof(Variable);
		#endregion

		#region Methods
		/// <summary>
		/// Only clears IsModified and does not restore any field values. The entity keeps its
		/// current values but reads as unmodified afterwards.
		/// </summary>
		public void Reset()
        {
            this.IsModified = false;
        }

        public Variable Clone()
        {
            // MemberwiseClone copies every instance field, including those declared in
            // PersistenceBase, without running any setter. No change notifications fire, and the
            // clone carries the same VariableIdentity as the source. Any reference-typed fields
            // point at the same objects in both copies; strings are immutable, so sharing them
            // cannot change either copy.
            Variable clone = ((Variable)(this.MemberwiseClone()));

            return clone;
        }

		private void UpdateChildrensPrimaryKey()
		{
		}
		#endregion
	}
}
#pragma warning restore 1591
