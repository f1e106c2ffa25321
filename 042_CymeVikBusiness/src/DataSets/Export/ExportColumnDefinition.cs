/*
 * Describes one column of a data-set export: the variable's ids, type, category, display and
 * export names, missing-value flag, field size and display order. The two factories build columns
 * from an ExportMetaDataColumnDataRecord; the collapsed factory returns the
 * ExportColumnDefinitionCollapsed subclass, which adds interval data. Columns sort by display
 * order and then by a secondary order, which is 0 in this class and per interval in the subclass.
 * Equality and hash code use only the column number, which the constructor never sets and callers
 * assign afterwards through ColumnNumber.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataSets.Export {
	
	public class ExportColumnDefinition: IComparable,IComparable<ExportColumnDefinition> {

		/// <summary>
		/// Starts at 0 and is set only through ColumnNumber. Equals and GetHashCode read nothing
		/// else, so changing it while the column is a key in a hashed collection moves its hash.
		/// </summary>
		protected int _columnNumber;
		protected readonly int _dataSetOutputVariableId;
		protected readonly OutputVariableType _outputVariableType;
		protected readonly int? _entityId;
		protected readonly DataSetExportableEntityType _entityType;
		protected readonly int? _variableGroupId;
		protected readonly VariableType _variableType;
		protected readonly string _displayName;
		protected readonly string _dataExportName;
		protected readonly VariableGroupCategory _category;
		protected bool _useExportName;
		protected readonly bool _includeMissingValues;
		protected readonly decimal _displayOrder;
		protected readonly int? _fieldSize;

		/// <summary>
		/// Copies every argument into its field. The column number is left at 0, so columns that
		/// have not yet been numbered all compare equal to each other.
		/// </summary>
		public ExportColumnDefinition(int dataSetOutputVariableId, OutputVariableType outputVariableType, int? entityId, DataSetExportableEntityType entityType, int? variableGroupId, VariableType variableType, string displayName, string dataExportName,
                                  VariableGroupCategory category, bool useExportName, bool includeMissingValues, decimal displayOrder, int? fieldSize)
		{
			_dataSetOutputVariableId = dataSetOutputVariableId;
         _outputVariableType = outputVariableType;
         _entityId = entityId;
         _entityType = entityType;
         _variableGroupId = variableGroupId;
         _variableType = variableType;
			_displayName = displayName;
			_dataExportName = dataExportName;
			_category = category;
			_useExportName = useExportName;
			_includeMissingValues = includeMissingValues;
			_displayOrder = displayOrder;
			_fieldSize = fieldSize;
		}


      /// <summary>
      /// The record's IncludeMissingValues must have a value, because its Value is read.
      /// DisplayOrder is converted to decimal for the ordering in CompareTo.
      /// </summary>
      public static ExportColumnDefinition CreateNonCollapsedExportColumnDefinition(ExportMetaDataColumnDataRecord columnData, bool useExportName)
      {
         return new ExportColumnDefinition(columnData.DataSetOutputVariableId, columnData.OutputVariableType, columnData.EntityId, columnData.EntityType, columnData.VariableGroupId, columnData.VariableType, columnData.DisplayName,
                                           columnData.DataExportName, columnData.Category, useExportName, columnData.IncludeMissingValues.Value, (decimal)columnData.DisplayOrder, columnData.FieldSize);
      }

      /// <summary>
      /// Both branches return the collapsed subclass. Only a VisitVar column with a non-null
      /// interval gets that interval's id, sequence string and name. displayOrderSecondary is
      /// passed through in either case.
      /// </summary>
      public static ExportColumnDefinition CreateCollapsedExportColumnDefinition(ExportMetaDataColumnDataRecord columnData, ExportMetaDataIntervalRecord interval, int displayOrderSecondary, bool useExportName)
      {
         if (columnData.Category == VariableGroupCategory.VisitVar && interval != null)
         {
            //Only for visit variables do we put intervals in
            return new ExportColumnDefinitionCollapsed(columnData.DataSetOutputVariableId, columnData.OutputVariableType, columnData.EntityId, columnData.EntityType, columnData.VariableGroupId, columnData.VariableType, columnData.DisplayName,
                                               columnData.DataExportName, columnData.Category, useExportName, columnData.IncludeMissingValues.Value, (decimal)columnData.DisplayOrder, columnData.FieldSize, interval.IntervalId, interval.IntervalSequenceNumberString, interval.IntervalName, displayOrderSecondary);
         }
            // Used for every other category, and for VisitVar when no interval is given. The
            // interval id is -1, the sequence is "1" and the name is empty. A VisitVar column
            // built here with export names therefore gets "1" appended by the subclass, so
            // "WEIGHT" becomes "WEIGHT1".
            return new ExportColumnDefinitionCollapsed(columnData.DataSetOutputVariableId, columnData.OutputVariableType, columnData.EntityId, columnData.EntityType, columnData.VariableGroupId, columnData.VariableType, columnData.DisplayName,
                                               columnData.DataExportName, columnData.Category, useExportName, columnData.IncludeMissingValues.Value, (decimal)columnData.DisplayOrder, columnData.FieldSize, -1, "1", "", displayOrderSecondary);
      }

      public int ColumnNumber
      {
         get { return _columnNumber; }
         set { _columnNumber = value;}
      }

      /// <summary>
      /// Calculated only when OutputVariableType is Calculated; every other output type maps to
      /// Default.
      /// </summary>
      public ColumnTypeEnum ColumnType
      {
         get {
            if (OutputVariableType == OutputVariableType.Calculated)
            {
               return ColumnTypeEnum.Calculated;
            }
            else
            {
               return ColumnTypeEnum.Default;
            }
         }
      }

      public OutputVariableType OutputVariableType
      {
         get { return _outputVariableType; }
      }

      public VariableGroupCategory VariableGroupCategory
      {
         get { return _category; }
      }

      public int? VariableGroupId
      {
         get { return _variableGroupId;}
      }

      public int DataSetOutputVariableId 
      {
         get { return _dataSetOutputVariableId; }
      }

      public int? EntityId
      {
         get { return _entityId;}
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

      public string DisplayName
      {
         get { return _displayName; }
      }

      public string DataExportName
      {
         get { return _dataExportName; }
      }

      public bool UseExportName
      {
         get { return _useExportName; }
         // The internal setter lets code in this assembly switch naming after creation. ColumnName
         // reads the field on each call, so the switch takes effect at once.
         internal set { _useExportName = value; }
      }

      public bool IncludeMissingValues
      {
         get { return _includeMissingValues; }
      }

      /// <summary>
      /// Goes through the virtual CreateColumnName, so a collapsed column's name includes its
      /// interval part.
      /// </summary>
      public string ColumnName
      {
         get { return CreateColumnName(_useExportName); }
      }

		/// <summary>
		/// Every plain column returns 0, so two plain columns with equal display orders compare as
		/// equal.
		/// </summary>
		public virtual int DisplayOrderSecondary
		{
			get { return 0; }
		}


		/// <summary>
		/// This member and the two interval members below throw on the base class. Only call them
		/// on an ExportColumnDefinitionCollapsed.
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
      public virtual string CreateColumnName(bool useExportName)
      {
         return useExportName ? _dataExportName : _displayName;
      }

      /// <summary>
      /// obj must be an ExportColumnDefinition, because it is cast without a check. Two columns for
      /// different variables are equal whenever their column numbers match.
      /// </summary>
      public override bool Equals(object obj)
      {
         ExportColumnDefinition exportColumn = (ExportColumnDefinition)obj;

         return (_columnNumber == exportColumn._columnNumber);
      }
      public override int GetHashCode()
      {
         return _columnNumber;
      }

      /// <summary>
      /// Casts and then delegates to the typed overload, so the argument must be an
      /// ExportColumnDefinition.
      /// </summary>
      public virtual int CompareTo(object other)
      {
         ExportColumnDefinition otherColumn = (ExportColumnDefinition)other;

         return CompareTo(otherColumn);
      }

   	/// <summary>
   	/// Display order decides first: 2.5 sorts before 3 whatever the secondary orders are. Only when
   	/// both are 3 does the secondary order decide, so 1 sorts before 2. This ordering is
   	/// independent of Equals, so a comparison can return 0 for columns that are not equal.
   	/// </summary>
   	public int CompareTo(ExportColumnDefinition otherColumn)
      {
         if (_displayOrder != otherColumn._displayOrder)
         {
            return _displayOrder.CompareTo(otherColumn._displayOrder);
         }
         else
         {
            return DisplayOrderSecondary.CompareTo(otherColumn.DisplayOrderSecondary);
         }
      }
      
      /// <summary>
      /// Always the display name, even when UseExportName is set.
      /// </summary>
      public override string ToString()
      {
         return (DisplayName);
      }

	}
}
