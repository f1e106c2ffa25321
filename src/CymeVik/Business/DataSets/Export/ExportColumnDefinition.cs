/*
 * Describes one output column of a dataset export and decides its header text and sort position.
 * The base class holds a variable's metadata as given; the two static factories build it from an
 * ExportMetaDataColumnDataRecord, either as a plain column or as an
 * ExportColumnDefinitionCollapsed that also carries one interval's id, sequence and name.
 * ColumnName depends on the UseExportName flag, and the collapsed subclass adds an interval suffix
 * for interval-category variables. Columns sort by DisplayOrder, with DisplayOrderSecondary
 * breaking near-ties, while equality and hashing rest only on ColumnNumber, which callers assign
 * after construction.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataSets.Export
{
    /// <summary>
    /// This class represents a column definition in our DataSet.
    /// </summary>
    public class ExportColumnDefinition : IComparable, IComparable<ExportColumnDefinition>
    {
        /// <summary>
        /// Copies every argument into its field unchanged; ColumnNumber is not among them and stays
        /// 0 until a caller sets it.
        /// </summary>
        public ExportColumnDefinition(int dataSetOutputVariableId, OutputVariableType outputVariableType, int? entityId
                                    , DataSetExportableEntityType entityType
            , int? variableGroupId, VariableType variableType, string dataEntryPrompt, string defaultValue, string description
            , string displayName, string dataExportName, string maxValue, string minValue, 
                       RequiredType requiredType, VariableGroupCategory category, bool useExportName, bool includeMissingValues, double displayOrder, int? fieldSize)
        {
            _dataSetOutputVariableId = dataSetOutputVariableId;
            _outputVariableType = outputVariableType;
            _entityId = entityId;
            _entityType = entityType;
            _variableGroupId = variableGroupId;
            _variableType = variableType;
            _dataEntryPrompt = dataEntryPrompt;
            _defaultValue = defaultValue;
            _description = description;
            _displayName = displayName;
            _dataExportName = dataExportName;
            _maxValue= maxValue;
            _minValue = minValue;
            _requiredType = requiredType;
            _category = category;
            _useExportName = useExportName;
            _includeMissingValues = includeMissingValues;
            _displayOrder = displayOrder;
            _fieldSize = fieldSize;
        }

        /// <summary>
        /// Builds a base-class column with no interval data, so reading IntervalId,
        /// IntervalSequence or IntervalName on the result throws NotSupportedException. A null
        /// IncludeMissingValues on the record becomes false through GetValueOrDefault.
        /// </summary>
        public static ExportColumnDefinition CreateNonCollapsedExportColumnDefinition (ExportMetaDataColumnDataRecord columnData, bool useExportName)
        {
            return new ExportColumnDefinition(columnData.DataSetOutputVariableId, columnData.OutputVariableType, columnData.EntityId, columnData.EntityType, columnData.VariableGroupId, columnData.VariableType, columnData.DataEntryPrompt, columnData.DefaultValue, columnData.Description,
                                                    columnData.DisplayName, columnData.DataExportName, columnData.MaxValue, columnData.MinValue, 
                                                    columnData.RequiredType, columnData.Category, useExportName, columnData.IncludeMissingValues.GetValueOrDefault(), columnData.DisplayOrder, columnData.FieldSize);
        }

        /// <summary>
        /// Always returns the collapsed subclass, even for variables that are not per interval, so
        /// every column in a collapsed export supports the interval properties and the secondary
        /// sort key.
        /// </summary>
        public static ExportColumnDefinition CreateCollapsedExportColumnDefinition(ExportMetaDataColumnDataRecord columnData, ExportMetaDataIntervalRecord interval,  int displayOrderSecondary, bool useExportName)
        {
            // For a non-interval variable, or when no interval is supplied, the column gets
            // placeholder interval values -1, "1" and "". For an interval variable with a null
            // interval, the later CreateColumnName still appends "1" to the export name, giving
            // "AGE1" for "AGE", while the empty interval name leaves the display name unchanged.
            if (columnData.Category != VariableGroupCategory.Interval || interval == null)
            {
                return new ExportColumnDefinitionCollapsed(columnData.DataSetOutputVariableId, columnData.OutputVariableType, columnData.EntityId, columnData.EntityType, columnData.VariableGroupId, columnData.VariableType, columnData.DataEntryPrompt, columnData.DefaultValue, columnData.Description,
                                                        columnData.DisplayName, columnData.DataExportName, columnData.MaxValue, columnData.MinValue, 
                                                        columnData.RequiredType, columnData.Category, useExportName, columnData.IncludeMissingValues.GetValueOrDefault(), columnData.DisplayOrder, columnData.FieldSize, -1, "1", "", displayOrderSecondary);
            }
            // The normal interval case; each interval of the same variable yields its own column,
            // sharing DisplayOrder and told apart by displayOrderSecondary.
            return new ExportColumnDefinitionCollapsed(columnData.DataSetOutputVariableId, columnData.OutputVariableType, columnData.EntityId, columnData.EntityType, columnData.VariableGroupId, columnData.VariableType, columnData.DataEntryPrompt, columnData.DefaultValue, columnData.Description,
                                                        columnData.DisplayName, columnData.DataExportName, columnData.MaxValue, columnData.MinValue, 
                                                        columnData.RequiredType, columnData.Category, useExportName, columnData.IncludeMissingValues.GetValueOrDefault(), columnData.DisplayOrder, columnData.FieldSize, interval.IntervalId, interval.IntervalSequenceNumberString, interval.IntervalName, displayOrderSecondary);
        }

        /// <summary>
        /// The only state used by Equals and GetHashCode, so it should be set before the column is
        /// put in a hashed collection and not changed while it is there.
        /// </summary>
        protected int _columnNumber;
        public int ColumnNumber
        {
            get { return _columnNumber; }
            set { _columnNumber = value; }
        }

        /// <summary>
        /// Any OutputVariableType other than Normal marks a calculated variable.
        /// </summary>
        public ColumnTypeEnum ColumnType
        {
            get
            {
                if (OutputVariableType != OutputVariableType.Normal)
                    return ColumnTypeEnum.CalculatedVariable;
                else
                    return ColumnTypeEnum.NormalVariable;
            }
        }

        protected readonly int _dataSetOutputVariableId;

        protected readonly OutputVariableType _outputVariableType;

        public OutputVariableType OutputVariableType
        {
            get
            {
                return _outputVariableType;
            }
        }
        protected readonly int? _entityId;

        protected readonly DataSetExportableEntityType _entityType;

        protected readonly int? _variableGroupId;
        protected readonly VariableType _variableType;

        protected readonly string _dataEntryPrompt;


        protected readonly string _defaultValue;


        protected readonly string _description;


        protected readonly string _displayName;


        protected readonly string _dataExportName;


        protected readonly string _maxValue;


        protected readonly string _minValue;

        protected readonly RequiredType _requiredType;

        protected readonly VariableGroupCategory _category;

        /// <summary>
        /// Not readonly, unlike the other metadata fields, because the internal UseExportName
        /// setter may change it after construction.
        /// </summary>
        protected bool _useExportName;

        protected readonly bool _includeMissingValues;

        protected readonly double _displayOrder;

        protected readonly int? _fieldSize;

        public VariableGroupCategory VariableGroupCategory
        {
            get { return _category; }
        }

        public int? VariableGroupId
        {
            get { return _variableGroupId; }
        }

        public int DataSetOutputVariableId
        {
            get { return _dataSetOutputVariableId; }
        }

        public int? EntityId
        {
            get { return _entityId; }
        }

        public DataSetExportableEntityType EntityType
        {
            get { return _entityType; }
        }

        public int? FieldSize
        {
            get { return _fieldSize; }
        }

        public VariableType VariableType
        {
            get { return _variableType; }
        }

        public string DataEntryPrompt
        {
            get { return _dataEntryPrompt; }
        }

        public string DefaultValue
        {
            get { return _defaultValue; }
        }

        public string Description
        {
            get { return _description; }
        }

        public string MaxValue
        {
            get { return _maxValue; }
        }

        public string MinValue
        {
            get { return _minValue; }
        }

        public RequiredType RequiredType
        {
            get { return _requiredType; }
        }

        public string DisplayName
        {
            get { return _displayName; }
        }

        public double DisplayOrder
        {
            get { return _displayOrder; }
        }

        public string DataExportName
        {
            get { return _dataExportName; }
        }

        public bool UseExportName
        {
            get { return _useExportName; }
            // Changing this at once changes ColumnName, since the name is rebuilt on each read
            // rather than stored.
            internal set { _useExportName = value; }
        }

        public bool IncludeMissingValues
        {
            get { return _includeMissingValues; }
        }

        /// <summary>
        /// Computed on every access through the virtual CreateColumnName, so a collapsed column
        /// gets its interval suffix here too.
        /// </summary>
        public string ColumnName
        {
            get { return CreateColumnName(_useExportName); }
        }

        /// <summary>
        /// Zero for plain columns, so two plain columns whose DisplayOrder values fall within the
        /// tolerance compare as equal.
        /// </summary>
        public virtual int DisplayOrderSecondary
        {
            get { return 0; }
        }

        /// <summary>
        /// Interval data exists only on the collapsed subclass, and these base versions throw so
        /// that a plain column cannot report a made-up interval.
        /// </summary>
        public virtual int IntervalId
        {
            get { throw new NotSupportedException(); }
        }

        public virtual string IntervalSequence
        {
            get { throw new NotSupportedException(); }
        }

        public virtual string IntervalName
        {
            get { throw new NotSupportedException(); }
        }


        /// <summary>
        /// Base rule with no interval: the export name when useExportName is true, otherwise the
        /// display name, either of which may be null.
        /// </summary>
        public virtual string CreateColumnName(bool useExportName)
        {
            if (useExportName)
            {
                return _dataExportName ;
            }
            else
            {
                return _displayName ;
            }
        }

        /// <summary>
        /// Compares column numbers only, so two columns with different variables but the same
        /// number are equal. A null argument gives false, because the int? produced by the
        /// null-conditional read never equals an int.
        /// </summary>
        public override bool Equals(object obj)
        {
            ExportColumnDefinition exportColumnDefinition = (ExportColumnDefinition)obj;
            return _columnNumber == exportColumnDefinition?._columnNumber;
        }

        /// <summary>
        /// Returns the column number itself, so it agrees with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return _columnNumber;
        }

        /// <summary>
        /// Non-generic form used by untyped sorts; it casts and passes the call on to the typed
        /// overload.
        /// </summary>
        public virtual int CompareTo(object other)
        {
            ExportColumnDefinition otherColumn = (ExportColumnDefinition)other;
            return CompareTo(otherColumn);
        }

        /// <summary>
        /// DisplayOrder values closer than 0.0001 count as a tie, so 1.00005 against 1.0 falls
        /// through to the secondary key, while 1.0 against 2.0 returns -1 from the first test.
        /// </summary>
        public int CompareTo(ExportColumnDefinition otherColumn)
        {
            // first, compare on display order using the double comparison
            if (Math.Abs(_displayOrder - otherColumn._displayOrder) > 0.0001)
                return _displayOrder.CompareTo(otherColumn._displayOrder);

            // if distaply ordre doesn't sort things, use secondary display order, if all else fails - they should be sorted in the same order as they originally came out.
            return DisplayOrderSecondary.CompareTo(otherColumn.DisplayOrderSecondary);
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }

    /// <summary>
    /// Column for collapsed exports, where each interval of a variable becomes its own column in
    /// one record. It adds the interval id, sequence, name and a secondary display order used as a
    /// tie-breaker in sorting.
    /// </summary>
    public class ExportColumnDefinitionCollapsed : ExportColumnDefinition
    {
        public ExportColumnDefinitionCollapsed(int dataSetOutputVariableId, OutputVariableType outputVariableType, int? entityId,
                                                DataSetExportableEntityType entityType, int? variableGroupId, VariableType variableType, string dataEntryPrompt, string defaultValue, string description
                                                , string displayName, string dataExportName, string maxValue, string minValue,
            RequiredType requiredType, VariableGroupCategory category, bool useExportName, bool includeMissingValues, double displayOrder, int? fieldSize, int intervalId, string intervalSequence, string intervalName, int displayOrderSecondary)
        :base(dataSetOutputVariableId, outputVariableType, entityId, entityType, variableGroupId, variableType, dataEntryPrompt, defaultValue, description
                                         , displayName, dataExportName, maxValue, minValue, requiredType, category, useExportName, includeMissingValues, displayOrder, fieldSize)
        {
            _intervalId = intervalId;
            _intervalSequence = intervalSequence;
            _intervalName = intervalName;
            _displayOrderSecondary = displayOrderSecondary;
        }

        /// <summary>
        /// Used only between the display name and the interval name; export names take the sequence
        /// with no separator.
        /// </summary>
        private const string VARIABLE_INTERVAL_DELIMITER = "_";

        private readonly int _intervalId;

        private readonly string _intervalSequence;

        private readonly string _intervalName;

        /// <summary>
        /// Supplied by the caller of the factory; it orders columns that share one DisplayOrder,
        /// such as the intervals of a single variable.
        /// </summary>
        private readonly int _displayOrderSecondary;
       
        public override int DisplayOrderSecondary
        {
            get { return _displayOrderSecondary; }
        }
        public override int IntervalId
        {
            get { return _intervalId; }
        }

        public override string IntervalSequence
        {
            get { return _intervalSequence; }
        }

        public override string IntervalName
        {
            get { return _intervalName; }
        }

        /// <summary>
        /// Non-interval variables keep the base naming. For interval variables the suffix comes
        /// from the sequence when using export names and from the interval name otherwise, for
        /// example "AGE" with sequence "2" gives "AGE2", and "Age" with interval "Baseline" gives
        /// "Age_Baseline".
        /// </summary>
        public override string CreateColumnName(bool useExportName)
        {
            string variableName = useExportName ? _dataExportName : _displayName;
            if (VariableGroupCategory != VariableGroupCategory.Interval)
                return variableName;
            // When the chosen suffix is null or empty nothing is appended, so the variable name is
            // returned unchanged.
            string intervalName = useExportName ? _intervalSequence : _intervalName;
            if (!string.IsNullOrEmpty(intervalName))
            {
                if (useExportName)
                    variableName = variableName + intervalName;
                else
                    variableName = variableName + VARIABLE_INTERVAL_DELIMITER + intervalName;
            }

            return variableName;
        }
    }
}
