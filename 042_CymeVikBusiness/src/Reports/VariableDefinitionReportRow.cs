/*
 * Represents one row of a variable definition report, combining a variable's ordering, names,
 * prompt, size and range settings with group, pick-list element and missing-value fields, as a
 * LINQ to SQL mapped entity on PersistenceBase. Every column follows one pattern: a backing field
 * named as the attribute's Storage, a setter that calls OnPropertyChanging and OnPropertyChanged
 * only on a real change, and a matching entry in the shared ClassMetadata singleton. String
 * setters normalize input through StringUtils.TrimAndNullOutEmptyString before comparing. Reset
 * and Clone act on the row as a whole.
 */
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Reports
{

    public class VariableDefinitionReportRow : PersistenceBase
    {
        /// <summary>
        /// These four int ordering and category fields map to NOT NULL columns, so unlike the
        /// nullable fields below they hold 0 on a new row rather than null.
        /// </summary>
        private int _variableDisplayOrder;
        private int _variableGroupDisplayOrder;
        private int _categoryId;
        private int _displayOrder;
        /// <summary>
        /// String fields hold the normalized text their setters produced, or whatever LINQ to SQL
        /// loaded straight into them through Storage.
        /// </summary>
        private string _variableName;
        private string _dataExportName;
        private string _dataEntryPrompt;
        private string _description;
        /// <summary>
        /// Nullable value fields mirror the columns declared without NOT NULL; a new row keeps null
        /// in them until set.
        /// </summary>
        private int? _fieldSize;
        private short? _decimalPoints;
        private int _requiredTypeId;
        private string _defaultValue;
        private string _maxValue;
        private string _minValue;
        /// <summary>
        /// Kept as bool although the column is tinyint NOT NULL; LINQ to SQL converts between the
        /// two.
        /// </summary>
        private bool _allowDoubleDataEntry;
        private string _ownedBy;
        private long? _publicId;
        /// <summary>
        /// Maps to decimal(11,3): 11 digits with 3 after the point, so the largest value is
        /// 99999999.999.
        /// </summary>
        private decimal? _version;
        private string _variableGroupName;
        private string _pickListElementName;
        private string _missingValue;
        private decimal? _pickListElementValue;
        /// <summary>
        /// The numeric id and the text of the variable type are carried side by side, each in its
        /// own NOT NULL column.
        /// </summary>
        private int _variableTypeId;
        private string _variableType;
        /// <summary>
        /// The missing-value bounds share the decimal(11,3) column type used by Version and
        /// PickListElementValue.
        /// </summary>
        private decimal? _missingValueBegin;
        private decimal? _missingValueEnd;
        private int? _isMissingValue;
        /// <summary>
        /// Returned by GetEntityType so code holding a PersistenceBase reference learns this row
        /// type.
        /// </summary>
        private static readonly System.Type _type = typeof(VariableDefinitionReportRow);
        /// <summary>
        /// Getter always returns ClassMetadata.Instance; the empty setter discards assignments.
        /// </summary>
        public ClassMetadata Metadata { get { return ClassMetadata.Instance; } set { } }
        public class ClassMetadata
        {
            public static ClassMetadata Instance { get { return _instance; } }
            /// <summary>
            /// Each entry gives column name, required flag, maximum length and type; across this
            /// class the flag is true exactly where the Column attribute says NOT NULL, and the
            /// length copies the varchar size, with null for non-string columns.
            /// </summary>
            public PropertyMetadata VariableDisplayOrder = new PropertyMetadata("VariableDisplayOrder", true, null, typeof(int));
            public PropertyMetadata VariableGroupDisplayOrder = new PropertyMetadata("VariableGroupDisplayOrder", true, null, typeof(int));
            public PropertyMetadata CategoryId = new PropertyMetadata("CategoryId", true, null, typeof(int));
            public PropertyMetadata DisplayOrder = new PropertyMetadata("DisplayOrder", true, null, typeof(int));
            public PropertyMetadata VariableName = new PropertyMetadata("VariableName", true, 80, typeof(string));
            public PropertyMetadata DataExportName = new PropertyMetadata("DataExportName", true, 80, typeof(string));
            /// <summary>
            /// Length 0 pairs with the varchar(MAX) column, the only string entry here without a
            /// numeric size.
            /// </summary>
            public PropertyMetadata DataEntryPrompt = new PropertyMetadata("DataEntryPrompt", false, 0, typeof(string));
            public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string));
            public PropertyMetadata FieldSize = new PropertyMetadata("FieldSize", false, null, typeof(int));
            /// <summary>
            /// Records typeof(short), matching the smallint column and the short? property.
            /// </summary>
            public PropertyMetadata DecimalPoints = new PropertyMetadata("DecimalPoints", false, null, typeof(short));
            public PropertyMetadata RequiredTypeId = new PropertyMetadata("RequiredTypeId", true, null, typeof(int));
            public PropertyMetadata DefaultValue = new PropertyMetadata("DefaultValue", false, 256, typeof(string));
            /// <summary>
            /// Max and min limits are described as 20-character strings, not as numbers.
            /// </summary>
            public PropertyMetadata MaxValue = new PropertyMetadata("MaxValue", false, 20, typeof(string));
            public PropertyMetadata MinValue = new PropertyMetadata("MinValue", false, 20, typeof(string));
            public PropertyMetadata AllowDoubleDataEntry = new PropertyMetadata("AllowDoubleDataEntry", true, null, typeof(bool));
            public PropertyMetadata OwnedBy = new PropertyMetadata("OwnedBy", false, 20, typeof(string));
            public PropertyMetadata PublicId = new PropertyMetadata("PublicId", false, null, typeof(long));
            /// <summary>
            /// Nullable decimal columns are listed under typeof(decimal) with the required flag
            /// false.
            /// </summary>
            public PropertyMetadata Version = new PropertyMetadata("Version", false, null, typeof(decimal));
            public PropertyMetadata VariableGroupName = new PropertyMetadata("VariableGroupName", true, 80, typeof(string));
            public PropertyMetadata PickListElementName = new PropertyMetadata("PickListElementName", false, 256, typeof(string));
            public PropertyMetadata MissingValue = new PropertyMetadata("MissingValue", false, 120, typeof(string));
            public PropertyMetadata PickListElementValue = new PropertyMetadata("PickListElementValue", false, null, typeof(decimal));
            public PropertyMetadata VariableTypeId = new PropertyMetadata("VariableTypeId", true, null, typeof(int));
            /// <summary>
            /// VariableType is the one required string column with length 25 instead of 80.
            /// </summary>
            public PropertyMetadata VariableType = new PropertyMetadata("VariableType", true, 25, typeof(string));
            public PropertyMetadata MissingValueBegin = new PropertyMetadata("MissingValueBegin", false, null, typeof(decimal));
            public PropertyMetadata MissingValueEnd = new PropertyMetadata("MissingValueEnd", false, null, typeof(decimal));
            public PropertyMetadata IsMissingValue = new PropertyMetadata("IsMissingValue", false, null, typeof(int));
            private ClassMetadata() { }
            /// <summary>
            /// Built once by the static initializer; the private constructor keeps it the only
            /// instance.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();
        }
        public override System.Type GetEntityType() { return _type; }
        [global::System.Diagnostics.DebuggerStepThrough]
        public VariableDefinitionReportRow() { }
        /// <summary>
        /// Only clears IsModified; every field keeps its value.
        /// </summary>
        public void Reset() { this.IsModified = false; }
        private void UpdateChildrensPrimaryKey() { }
        /// <summary>
        /// Shallow copy through MemberwiseClone of all fields, base ones included; with only
        /// strings and value types in this class, later edits to these fields on either row do not
        /// show in the other.
        /// </summary>
        public VariableDefinitionReportRow Clone() { VariableDefinitionReportRow c = (VariableDefinitionReportRow)this.MemberwiseClone(); return c; }
        /// <summary>
        /// Non-string setters compare with != and skip both notification calls on equal input, so
        /// assigning the current value is a no-op.
        /// </summary>
        [global::System.Data.Linq.Mapping.Column(Name = @"VariableDisplayOrder", Storage = "_variableDisplayOrder", DbType = "int NOT NULL", CanBeNull = false)]
        public int VariableDisplayOrder { get { return _variableDisplayOrder; } set { if ((this._variableDisplayOrder != value)) { this.OnPropertyChanging("VariableDisplayOrder"); this._variableDisplayOrder = value; this.OnPropertyChanged("VariableDisplayOrder"); } } }
        /// <summary>
        /// The variable's own order and its group's order are separate NOT NULL ints, each changed
        /// and notified on its own.
        /// </summary>
        [global::System.Data.Linq.Mapping.Column(Name = @"VariableGroupDisplayOrder", Storage = "_variableGroupDisplayOrder", DbType = "int NOT NULL", CanBeNull = false)]
        public int VariableGroupDisplayOrder { get { return _variableGroupDisplayOrder; } set { if ((this._variableGroupDisplayOrder != value)) { this.OnPropertyChanging("VariableGroupDisplayOrder"); this._variableGroupDisplayOrder = value; this.OnPropertyChanged("VariableGroupDisplayOrder"); } } }
        [global::System.Data.Linq.Mapping.Column(Name = @"CategoryId", Storage = "_categoryId", DbType = "int NOT NULL", CanBeNull = false)]
        public int CategoryId { get { return _categoryId; } set { if ((this._categoryId != value)) { this.OnPropertyChanging("CategoryId"); this._categoryId = value; this.OnPropertyChanged("CategoryId"); } } }
        [global::System.Data.Linq.Mapping.Column(Name = @"DisplayOrder", Storage = "_displayOrder", DbType = "int NOT NULL", CanBeNull = false)]
        public int DisplayOrder { get { return _displayOrder; } set { if ((this._displayOrder != value)) { this.OnPropertyChanging("DisplayOrder"); this._displayOrder = value; this.OnPropertyChanged("DisplayOrder"); } } }
        /// <summary>
        /// The name is normalized before the comparison, so an input that normalizes to the stored
        /// text raises no notifications and leaves the field as it is.
        /// </summary>
        [global::System.Data.Linq.Mapping.Column(Name = @"VariableName", Storage = "_variableName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string VariableName { get { return _variableName; } set { value = StringUtils.TrimAndNullOutEmptyString(value); if ((this._variableName != value)) { this.OnPropertyChanging("VariableName"); this._variableName = value; this.OnPropertyChanged("VariableName"); } } }
        [global::System.Data.Linq.Mapping.Column(Name = @"DataExportName", Storage = "_dataExportName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string DataExportName { get { return _dataExportName; } set { value = StringUtils.TrimAndNullOutEmptyString(value); if ((this._dataExportName != value)) { this.OnPropertyChanging("DataExportName"); this._dataExportName = value; this.OnPropertyChanged("DataExportName"); } } }
        /// <summary>
        /// varchar(MAX) takes prompt text of any length; the setter does no length check of its
        /// own.
        /// </summary>
        [global::System.Data.Linq.Mapping.Column(Name = @"DataEntryPrompt", Storage = "_dataEntryPrompt", DbType = "varchar(MAX)")]
        public string DataEntryPrompt { get { return _dataEntryPrompt; } set { value = StringUtils.TrimAndNullOutEmptyString(value); if ((this._dataEntryPrompt != value)) { this.OnPropertyChanging("DataEntryPrompt"); this._dataEntryPrompt = value; this.OnPropertyChanged("DataEntryPrompt"); } } }
        [global::System.Data.Linq.Mapping.Column(Name = @"Description", Storage = "_description", DbType = "varchar(500)")]
        public string Description { get { return _description; } set { value = StringUtils.TrimAndNullOutEmptyString(value); if ((this._description != value)) { this.OnPropertyChanging("Description"); this._description = value; this.OnPropertyChanged("Description"); } } }
        /// <summary>
        /// Lifted comparison on int?: null to null is no change, while null to 0 calls both
        /// notification methods and stores 0.
        /// </summary>
        [global::System.Data.Linq.Mapping.Column(Name = @"FieldSize", Storage = "_fieldSize", DbType = "int")]
        public int? FieldSize { get { return _fieldSize; } set { if ((this._fieldSize != value)) { this.OnPropertyChanging("FieldSize"); this._fieldSize = value; this.OnPropertyChanged("FieldSize"); } } }
        [global::System.Data.Linq.Mapping.Column(Name = @"DecimalPoints", Storage = "_decimalPoints", DbType = "smallint")]
        public short? DecimalPoints { get { return _decimalPoints; } set { if ((this._decimalPoints != value)) { this.OnPropertyChanging("DecimalPoints"); this._decimalPoints = value; this.OnPropertyChanged("DecimalPoints"); } } }
        [global::System.Data.Linq.Mapping.Column(Name = @"RequiredTypeId", Storage = "_requiredTypeId", DbType = "int NOT NULL", CanBeNull = false)]
        public int RequiredTypeId { get { return _requiredTypeId; } set { if ((this._requiredTypeId != value)) { this.OnPropertyChanging("RequiredTypeId"); this._requiredTypeId = value; this.OnPropertyChanged("RequiredTypeId"); } } }
        /// <summary>
        /// DefaultValue, MaxValue and MinValue are all kept as text, so going from "5" to "5.0"
        /// counts as a change even though the numbers are equal.
        /// </summary>
        [global::System.Data.Linq.Mapping.Column(Name = @"DefaultValue", Storage = "_defaultValue", DbType = "varchar(256)")]
        public string DefaultValue { get { return _defaultValue; } set { value = StringUtils.TrimAndNullOutEmptyString(value); if ((this._defaultValue != value)) { this.OnPropertyChanging("DefaultValue"); this._defaultValue = value; this.OnPropertyChanged("DefaultValue"); } } }
        /// <summary>
        /// The setter has no length check, so the 20-character limit rests with the column
        /// definition.
        /// </summary>
        [global::System.Data.Linq.Mapping.Column(Name = @"MaxValue", Storage = "_maxValue", DbType = "varchar(20)")]
        public string MaxValue { get { return _maxValue; } set { value = StringUtils.TrimAndNullOutEmptyString(value); if ((this._maxValue != value)) { this.OnPropertyChanging("MaxValue"); this._maxValue = value; this.OnPropertyChanged("MaxValue"); } } }
        [global::System.Data.Linq.Mapping.Column(Name = @"MinValue", Storage = "_minValue", DbType = "varchar(20)")]
        public string MinValue { get { return _minValue; } set { value = StringUtils.TrimAndNullOutEmptyString(value); if ((this._minValue != value)) { this.OnPropertyChanging("MinValue"); this._minValue = value; this.OnPropertyChanged("MinValue"); } } }
        /// <summary>
        /// Bool property over a tinyint column; flipping false to true calls OnPropertyChanging and
        /// OnPropertyChanged once each.
        /// </summary>
        [global::System.Data.Linq.Mapping.Column(Name = @"AllowDoubleDataEntry", Storage = "_allowDoubleDataEntry", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool AllowDoubleDataEntry { get { return _allowDoubleDataEntry; } set { if ((this._allowDoubleDataEntry != value)) { this.OnPropertyChanging("AllowDoubleDataEntry"); this._allowDoubleDataEntry = value; this.OnPropertyChanged("AllowDoubleDataEntry"); } } }
        [global::System.Data.Linq.Mapping.Column(Name = @"OwnedBy", Storage = "_ownedBy", DbType = "varchar(20)")]
        public string OwnedBy { get { return _ownedBy; } set { value = StringUtils.TrimAndNullOutEmptyString(value); if ((this._ownedBy != value)) { this.OnPropertyChanging("OwnedBy"); this._ownedBy = value; this.OnPropertyChanged("OwnedBy"); } } }
        [global::System.Data.Linq.Mapping.Column(Name = @"PublicId", Storage = "_publicId", DbType = "bigint")]
        public long? PublicId { get { return _publicId; } set { if ((this._publicId != value)) { this.OnPropertyChanging("PublicId"); this._publicId = value; this.OnPropertyChanged("PublicId"); } } }
        /// <summary>
        /// Decimal equality ignores scale, so setting 1.00 when 1.0 is stored finds them equal,
        /// raises nothing and keeps 1.0 with its original scale.
        /// </summary>
        [global::System.Data.Linq.Mapping.Column(Name = @"Version", Storage = "_version", DbType = "decimal(11,3)")]
        public decimal? Version { get { return _version; } set { if ((this._version != value)) { this.OnPropertyChanging("Version"); this._version = value; this.OnPropertyChanged("Version"); } } }
        /// <summary>
        /// Required group name; its setter normalizes like the other string columns.
        /// </summary>
        [global::System.Data.Linq.Mapping.Column(Name = @"VariableGroupName", Storage = "_variableGroupName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string VariableGroupName { get { return _variableGroupName; } set { value = StringUtils.TrimAndNullOutEmptyString(value); if ((this._variableGroupName != value)) { this.OnPropertyChanging("VariableGroupName"); this._variableGroupName = value; this.OnPropertyChanged("VariableGroupName"); } } }
        /// <summary>
        /// Nullable varchar(256), the same size as DefaultValue.
        /// </summary>
        [global::System.Data.Linq.Mapping.Column(Name = @"PickListElementName", Storage = "_pickListElementName", DbType = "varchar(256)")]
        public string PickListElementName { get { return _pickListElementName; } set { value = StringUtils.TrimAndNullOutEmptyString(value); if ((this._pickListElementName != value)) { this.OnPropertyChanging("PickListElementName"); this._pickListElementName = value; this.OnPropertyChanged("PickListElementName"); } } }
        [global::System.Data.Linq.Mapping.Column(Name = @"MissingValue", Storage = "_missingValue", DbType = "varchar(120)")]
        public string MissingValue { get { return _missingValue; } set { value = StringUtils.TrimAndNullOutEmptyString(value); if ((this._missingValue != value)) { this.OnPropertyChanging("MissingValue"); this._missingValue = value; this.OnPropertyChanged("MissingValue"); } } }
        /// <summary>
        /// Same decimal(11,3) mapping as Version; a value such as 2.5 compares equal to 2.500 and
        /// triggers no notifications.
        /// </summary>
        [global::System.Data.Linq.Mapping.Column(Name = @"PickListElementValue", Storage = "_pickListElementValue", DbType = "decimal(11,3)")]
        public decimal? PickListElementValue { get { return _pickListElementValue; } set { if ((this._pickListElementValue != value)) { this.OnPropertyChanging("PickListElementValue"); this._pickListElementValue = value; this.OnPropertyChanged("PickListElementValue"); } } }
        /// <summary>
        /// Stored apart from VariableType; setting one never updates the other.
        /// </summary>
        [global::System.Data.Linq.Mapping.Column(Name = @"VariableTypeId", Storage = "_variableTypeId", DbType = "int NOT NULL", CanBeNull = false)]
        public int VariableTypeId { get { return _variableTypeId; } set { if ((this._variableTypeId != value)) { this.OnPropertyChanging("VariableTypeId"); this._variableTypeId = value; this.OnPropertyChanged("VariableTypeId"); } } }
        [global::System.Data.Linq.Mapping.Column(Name = @"VariableType", Storage = "_variableType", DbType = "varchar(25) NOT NULL", CanBeNull = false)]
        public string VariableType { get { return _variableType; } set { value = StringUtils.TrimAndNullOutEmptyString(value); if ((this._variableType != value)) { this.OnPropertyChanging("VariableType"); this._variableType = value; this.OnPropertyChanged("VariableType"); } } }
        /// <summary>
        /// Begin and end are independent nullable decimals; the setters compare neither with each
        /// other nor with MissingValue.
        /// </summary>
        [global::System.Data.Linq.Mapping.Column(Name = @"MissingValueBegin", Storage = "_missingValueBegin", DbType = "decimal(11,3)")]
        public decimal? MissingValueBegin { get { return _missingValueBegin; } set { if ((this._missingValueBegin != value)) { this.OnPropertyChanging("MissingValueBegin"); this._missingValueBegin = value; this.OnPropertyChanged("MissingValueBegin"); } } }
        [global::System.Data.Linq.Mapping.Column(Name = @"MissingValueEnd", Storage = "_missingValueEnd", DbType = "decimal(11,3)")]
        public decimal? MissingValueEnd { get { return _missingValueEnd; } set { if ((this._missingValueEnd != value)) { this.OnPropertyChanging("MissingValueEnd"); this._missingValueEnd = value; this.OnPropertyChanged("MissingValueEnd"); } } }
        /// <summary>
        /// Nullable int column; both notification methods run on null to 1 and again on 1 back to
        /// null.
        /// </summary>
        [global::System.Data.Linq.Mapping.Column(Name = @"IsMissingValue", Storage = "_isMissingValue", DbType = "int")]
        public int? IsMissingValue { get { return _isMissingValue; } set { if ((this._isMissingValue != value)) { this.OnPropertyChanging("IsMissingValue"); this._isMissingValue = value; this.OnPropertyChanged("IsMissingValue"); } } }
    }
}
