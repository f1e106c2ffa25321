/*
 * Builds the ordered list of export columns for one data set from a preloaded metadata dataset and
 * export options, then answers lookups about those columns, intervals, sites and pick lists.
 * Initialize must run before any column lookup. It first detects non-fixed intervals, which turn
 * on the raw encounter layout and switch interval collapsing off. It then numbers intervals,
 * merges normal and calculated variables into one DisplayOrder-sorted view, and fills three
 * hashtables keyed by the same 0-based column number. Pick list and missing value data load on
 * first access, and the DataViews over them are built once and cached.
 */
using System;
using System.Collections;
using System.Data;
using CymeVik.Common;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;
using DataSetIntervalRow = CymeVik.Data.Xsd.DataSetOutputMetaDataDataSet.DataSetIntervalRow;
using DataSetInputVariableRow = CymeVik.Data.Xsd.DataSetOutputMetaDataDataSet.DataSetInputVariableRow;
using DataSetOutputVariableRow = CymeVik.Data.Xsd.DataSetOutputMetaDataDataSet.DataSetOutputVariableRow;
using IntervalMetaDataDataTable = CymeVik.Data.Xsd.DataSetOutputMetaDataDataSet.IntervalMetaDataDataTable;
using IntervalMetaDataRow = CymeVik.Data.Xsd.DataSetOutputMetaDataDataSet.IntervalMetaDataRow;
using PickListAndMissingValueDataTable = CymeVik.Data.Xsd.DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueDataTable;
using PickListAndMissingValueRow = CymeVik.Data.Xsd.DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueRow;
using SiteMetaDataRow = CymeVik.Data.Xsd.DataSetOutputMetaDataDataSet.SiteMetaDataRow;
using VariableMedicationMetaDataRow = CymeVik.Data.Xsd.DataSetOutputMetaDataDataSet.VariableMedicationMetaDataRow;
using CymeVik.Business.Variables;

namespace CymeVik.Business.DataSets.Export
{
    public sealed class DataSetOutputMetaData
    {
        /// <summary>
        /// Marks "no interval" in interval ids, sequences and names. The same value also fills
        /// EntityId for calculated columns and the unused id argument of SpssColumnAttributesValue.
        /// </summary>
        public const int NULL_INTERVAL_ID = -1;

        private readonly int _dataSetId;
        private readonly DataSetOutputMetaDataDataSet _metaDataDS;
        private readonly DataSetExportOptions _options;

        private bool _exportRawEncounterData;

        private bool _doesIncludeEncounterInformation;
        private bool _doesIncludeStatusInformation;

        /// <summary>
        /// Column number to ExportColumnDefinition, with one entry for every column built by
        /// PopulateColumnInformation.
        /// </summary>
        private IDictionary _columnDefinitionData = new Hashtable(257);
        /// <summary>
        /// Column number to CalculatedVariable; only calculation columns have an entry here.
        /// </summary>
        private IDictionary _calculatedVariable = new Hashtable();
        /// <summary>
        /// Column number to ColumnTypeEnum; its Count is what NumberOfColumns reports.
        /// </summary>
        private IDictionary _columnType = new Hashtable(257);

        private DataSetExportPickListAndMissingValuesDataSet _pickListElementsAndMissingValues;

        private DataView _pickListViewByDataSetOutputVariableIdAndPickListValue;
        private DataView _pickListViewByVariableIdAndPickListValue;
        private DataView _missingValuesByVariableId;
        /// <summary>
        /// Interval id to its 1-based position in IntervalMetaData, filled by
        /// PopulateIntervalSequenceList.
        /// </summary>
        private IDictionary _intervalSequenceList = new Hashtable();

        /// <summary>
        /// Shared by all instances and created once, on first read of NullPickListRow.
        /// </summary>
        private static DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueRow _nullPickListRow = null;

        public DataSetOutputMetaData(int dataSetId, DataSetOutputMetaDataDataSet metaDataDS, DataSetExportOptions options)
        {
            _dataSetId = dataSetId;
            _metaDataDS = metaDataDS;
            _options = options;
        }

		public void Initialize()
		{
			// The order matters: the options change must happen before
			// PopulateAllColumnInformation reads AreIntervalsCollapsed, and the sequence list must
			// exist before column definitions ask for interval sequences.
			bool atleastOneNonFixedIntervalExists = AreThereNonFixedIntervals();

			//There is no point in collapsing intervals if any interval is non-fixed and we export raw encounter layout.
			_exportRawEncounterData = atleastOneNonFixedIntervalExists;
			if (atleastOneNonFixedIntervalExists)
			{
				// From here on, AreIntervalsCollapsed returns false, so columns are built in the
				// non-collapsed layout with one column per VariableMedicationMetaData row.
				_options.AreIntervalsCollapsed = false;
			}

			PopulateIntervalSequenceList();

			PopulateAllColumnInformation();

			SetDoesIncludeEncounterAndStatusInformation();
		}

		private void PopulateIntervalSequenceList()
		{
			for (int i = 0; i < _metaDataDS.IntervalMetaData.Count; i++)
			{
				IntervalMetaDataRow row = _metaDataDS.IntervalMetaData[i];
				int intervalId = row.IntervalId;
				// Sequence follows row position, not the id. For example, interval ids 7, 3 and 12
				// in that row order map to 1, 2 and 3. Hashtable.Add throws if an interval id
				// repeats.
				_intervalSequenceList.Add(intervalId, (i + 1));
			}
		}

		private bool AreThereNonFixedIntervals()
		{
			// Any interval row with IsIntervalFixed equal to 0 makes the result true.
			string filterExpression = "IsIntervalFixed= 0";
			DataRow[] rows = _metaDataDS.IntervalMetaData.Select(filterExpression);
			return (rows.Length != 0);
		}

		public DataSetOutputMetaDataDataSet MetaDataDS
		{
			get { return _metaDataDS; }
		}

		public int DataSetId
		{
			get { return _dataSetId; }
		}

		public bool ExportRawEncounterData
		{
			get { return _exportRawEncounterData; }
		}

		public bool DoesIncludeEncounterInformation
		{
			get
			{
				return _doesIncludeEncounterInformation;
			}
			set { _doesIncludeEncounterInformation = value; }
		}

		public bool DoesIncludeStatusInformation
		{
			get
			{
				return _doesIncludeStatusInformation;
			}
		}

		public bool AreIntervalsCollapsed
		{
			get { return _options.AreIntervalsCollapsed; }
		}

		public bool IsReferenceIdExportAllowed
		{
			get { return _options.IsReferenceIdExportAllowed; }
		}

		public bool IsSubjectNameExportAllowed
		{
			get { return _options.IsSubjectNameExportAllowed; }
		}

		public bool IsProjectSpecificIdExportAllowed
		{
			get { return _options.IsProjectSpecificIdExportAllowed; }
		}

		public bool ShowTextForCategoricalVariables
		{
			get { return _options.ShowTextForCategoricalVariables; }
		}

		/// <summary>
		/// Returns 0 until Initialize has run, because _columnType is empty until then.
		/// </summary>
		public int NumberOfColumns
		{
			get
			{
				int i = _columnType.Count;
				return i;
			}
		}

		/// <summary>
		/// Unboxing a missing entry throws, so columnNumber must lie between 0 and NumberOfColumns
		/// - 1.
		/// </summary>
		public ColumnTypeEnum GetColumnType(int columnNumber)
		{
			ColumnTypeEnum enumValue = (ColumnTypeEnum)_columnType[columnNumber];
			return enumValue;
		}

		public ExportColumnDefinition GetColumnDefinition(int columnNumber)
		{
			// Returns null for an unknown column number, and GetColumnName relies on that.
			ExportColumnDefinition details = (ExportColumnDefinition)_columnDefinitionData[columnNumber];
			return details;
		}

		public CalculatedVariable GetCalculatedVariableForColumn(int columnNumber)
		{
			// Returns null for normal variable columns, because only the calculation branch stores
			// a CalculatedVariable.
			CalculatedVariable output = (CalculatedVariable)_calculatedVariable[columnNumber];
			return output;
		}

		public string GetColumnName(int columnNumber)
		{
			ExportColumnDefinition definition = (ExportColumnDefinition)_columnDefinitionData[columnNumber];
			if (definition != null)
			{
				string row = definition.ColumnName;
				return row;
			}
			return string.Empty;
		}

		public string GetSiteName(int siteId)
		{
			SiteMetaDataRow row = GetSiteRow(siteId);
			return row.SiteName;
		}

		public int GetIntervalSequence(int intervalId)
		{
			// A result of 0 means the interval id is not in IntervalMetaData, since real sequences
			// start at 1.
			object obj = _intervalSequenceList[intervalId];
			if (obj == null)
			{
				return 0;
			}
			else
			{
				int intervalSequence = (int)obj;
				return intervalSequence;
			}
		}

		public string GetIntervalName(int intervalId)
		{
			// NULL_INTERVAL_ID and ids without an IntervalMetaData row both yield an empty name.
			if (intervalId == NULL_INTERVAL_ID)
			{
				return string.Empty;
			}

			IntervalMetaDataRow row = GetIntervalRow(intervalId);
			if (row != null)
			{
				return row.IntervalName;
			}

			return string.Empty;
		}

		public bool IsIntervalSpecifiedForCalculation(int dataSetOutputVariableId, int intervalId)
		{
			// True only when DataSetInterval holds a row for this exact output variable and
			// interval pair.
			DataSetIntervalRow row = GetDataSetIntervalRow(dataSetOutputVariableId, intervalId);
			if (row == null)
			{
				return false;
			}
			return true;
		}

		public IntervalMetaDataRow GetIntervalRow(int intervalId)
		{
			IntervalMetaDataRow row = _metaDataDS.IntervalMetaData.FindByIntervalId(intervalId);
			return row;
		}

		public IntervalMetaDataDataTable GetIntervalDataTable()
		{
			IntervalMetaDataDataTable intervalTable = _metaDataDS.IntervalMetaData;
			return intervalTable;
		}

		/// <summary>
		/// Populates column information for every column in the output dataset.
		/// It uses the total number of columns to decide the column number to use.
		/// This total number depends on the presence of calculations and
		/// interval collapse format, thus it is calculated dynamically.
		/// </summary>
		private void PopulateAllColumnInformation()
		{
			// Column numbers follow the DisplayOrder sort of the combined view, so column 0 is the
			// row with the lowest DisplayOrder.
			int columnNumber = 0;
			DataView combinedVariableAndCalculatedVariables = CombineVariablesAndCalculatedVariables();
			foreach (DataRowView row in combinedVariableAndCalculatedVariables)
			{
				PopulateColumnInformation(row, columnNumber);
				columnNumber++;
			}
		}

		private void PopulateColumnInformation(DataRowView dataRow, int columnNumber)
		{
			// These casts match the column types that CombineVariablesAndCalculatedVariables
			// declares. IncludeMissingValues is true only for the byte value 1.
			int dataSetOutputVariableId = (int)dataRow["DataSetOutputVariableId"];
			int entityId = (int)dataRow["EntityId"];
			int entityTypeId = (int)dataRow["EntityTypeId"];
			VariableType variableType = VariableType.GetByInt((int)dataRow["VariableTypeId"]);
			VariableGroupCategory variableGroupCategory = (VariableGroupCategory)(int)dataRow["CategoryId"];
			int intervalId = (int)dataRow["IntervalId"];
			bool includeMissingValues = ((byte)dataRow["IncludeMissingValues"]) == 1;
			byte isInCalculation = (byte)dataRow["IsInCalculation"];

			// For NULL_INTERVAL_ID both values are empty strings. An interval id missing from the
			// sequence list gives "0".
			string intervalSequenceString = GetIntervalSequenceAsString(intervalId);
			string variableIntervalName = GetIntervalName(intervalId);

			// IsInCalculation is 0 for rows added by the two normal-variable methods and 1 for
			// rows from AddRowForCalculatedVariable.
			if (isInCalculation == 0)
			{
				//NORMAL VARIABLE, normal variable column definition.
				VariableMedicationMetaDataRow medicationRow = GetVariableMedicationRow(entityId, entityTypeId, (int)variableGroupCategory);
				// Display and export names come from the row keyed by entity id, entity type and
				// category.
				string displayName = medicationRow.DisplayName;
				string dataExportName = medicationRow.DataExportName;
				ExportColumnDefinition columnDefinition = new ExportColumnDefinition(columnNumber, 
					OutputVariableType.Original, variableGroupCategory, dataSetOutputVariableId, entityId, (EntityType)entityTypeId, 
					variableType, displayName, dataExportName, intervalId, intervalSequenceString, variableIntervalName, 
					_options.UseExportName, AreIntervalsCollapsed, includeMissingValues);
				// Both hashtables take the same column number. Hashtable.Add throws if a number is
				// reused, which the incrementing counter prevents.
				_columnDefinitionData.Add(columnNumber, columnDefinition);
				_columnType.Add(columnNumber, ColumnTypeEnum.SubjectEncounter);
			}
			else
			{
				//CALCULATED VARIABLE, calculated variable column definition.
				DataSetOutputVariableRow variableRow = GetOutputVariableRow(dataSetOutputVariableId);
				// The calculation's inputs are the DataSetInputVariable rows that carry its
				// DataSetOutputVariableId.
				DataSetInputVariableRow[] inputVariableRows = GetCalculationInputVariableRows(dataSetOutputVariableId);
				CalculatedVariable calculated = new CalculatedVariable(variableRow, inputVariableRows);
				_calculatedVariable.Add(columnNumber, calculated);
				string displayName = variableRow.DisplayName;
				string dataExportName = variableRow.DataExportName;
				// Calculated columns keep the output variable type from their row, whereas normal
				// columns are always Original. CreateDynamicDataColumnAttribute branches on this
				// value.
				OutputVariableType outputVariableType = (OutputVariableType)(variableRow.OutputVariableTypeId);
				ExportColumnDefinition columnDefinition = new ExportColumnDefinition(columnNumber,
					outputVariableType, variableGroupCategory, dataSetOutputVariableId, entityId, (EntityType)entityTypeId, 
					variableType, displayName, dataExportName, intervalId, intervalSequenceString, variableIntervalName, 
					_options.UseExportName, AreIntervalsCollapsed, includeMissingValues);
				_columnDefinitionData.Add(columnNumber, columnDefinition);
				_columnType.Add(columnNumber, ColumnTypeEnum.Calculation);
			}
		}

		/// <summary>
		/// Creates a data view thats combines columns of variables and calculated variables in a single dataview.
		/// By doing so, it is easily to determine the total number of columns in the spss file. 
		/// Also, the spss column definitions are populated in same order as columns.
		/// </summary>
		/// <returns></returns>
		private DataView CombineVariablesAndCalculatedVariables()
		{
			// The column names and types here must match the casts in PopulateColumnInformation,
			// for example byte for both flags and short for DisplayOrder.
			DataTable displayTable = new DataTable("DisplayTable");
			displayTable.Columns.Add(new DataColumn("DataSetOutputVariableId", typeof(int)));
			displayTable.Columns.Add(new DataColumn("EntityId", typeof(int)));
			displayTable.Columns.Add(new DataColumn("EntityTypeId", typeof(int)));
			displayTable.Columns.Add(new DataColumn("VariableTypeId", typeof(int)));
			displayTable.Columns.Add(new DataColumn("CategoryId", typeof(int)));
			displayTable.Columns.Add(new DataColumn("IntervalId", typeof(int)));
			displayTable.Columns.Add(new DataColumn("IncludeMissingValues", typeof(byte)));
			displayTable.Columns.Add(new DataColumn("IsInCalculation", typeof(byte)));
			displayTable.Columns.Add(new DataColumn("DisplayOrder", typeof(short)));

			// When collapsed, one normal column is added per input variable row that is not part
			// of a calculation, carrying that row's own IntervalId. Otherwise one column is added
			// per VariableMedicationMetaData row, with no interval.
			if (AreIntervalsCollapsed)
			{
				foreach (DataSetInputVariableRow row in _metaDataDS.DataSetInputVariable)
				{
					if (!row.IsInCalculation)
					{
						AddRowForNormalVariableInCollapsedFormat(displayTable, row);
					}
				}
			}
			else
			{
				foreach (VariableMedicationMetaDataRow row in _metaDataDS.VariableMedicationMetaData)
				{
					AddRowForNormalVariableInNonCollapsedFormat(displayTable, row);
				}
			}

			foreach (DataSetOutputVariableRow outputVariableRow in _metaDataDS.DataSetOutputVariable)
			{
				// The empty default makes non-collapsed exports, and apply methods other than
				// AllIntervals or CustomIntervals, fall through to a single column without an
				// interval.
				DataSetIntervalRow[] intervalRows = new DataSetIntervalRow[]{};
				if (AreIntervalsCollapsed)
				{
					if (outputVariableRow.ApplyIntervalsMethodId == (int)ApplyIntervalToAllEnum.AllIntervals)
					{
						// AllIntervals takes every DataSetInterval row flagged IsForAllIntervals,
						// whatever its output variable. With three such rows, this calculated
						// variable yields three columns.
						string filter = "IsForAllIntervals= 1";
						intervalRows = (DataSetIntervalRow[])_metaDataDS.DataSetInterval.Select(filter);
					}
					else if (outputVariableRow.ApplyIntervalsMethodId == (int)ApplyIntervalToAllEnum.CustomIntervals)
					{
						string filter = "DataSetOutputVariableId=" + outputVariableRow.DataSetOutputVariableId;
						intervalRows = (DataSetIntervalRow[])_metaDataDS.DataSetInterval.Select(filter);
					}
				}

				// Collapsed with no matching interval rows still yields one column, with
				// NULL_INTERVAL_ID.
				if (AreIntervalsCollapsed && intervalRows.Length > 0)
				{
					foreach (DataSetIntervalRow row in intervalRows)
					{
						AddRowForCalculatedVariable(outputVariableRow, displayTable, row.IntervalId);
					}
				}
				else
				{
					AddRowForCalculatedVariable(outputVariableRow, displayTable, NULL_INTERVAL_ID);
				}
			}

			DataView dataView = new DataView(displayTable);
			// Calculated rows expanded over several intervals all carry the output variable's
			// DisplayOrder.
			dataView.Sort = "DisplayOrder";
			return dataView;
		}

		private void AddRowForNormalVariableInNonCollapsedFormat(DataTable displayTable, VariableMedicationMetaDataRow row)
		{
			DataRow tableRow = displayTable.NewRow();

			//Normal variable details.
			tableRow["DataSetOutputVariableId"] = -1; //Meaningless for normal variables.
			tableRow["EntityId"] = row.EntityId;
			tableRow["EntityTypeId"] = row.EntityTypeId;
			tableRow["VariableTypeId"] = row.VariableTypeId;
			tableRow["CategoryId"] = row.CategoryId;
			tableRow["IntervalId"] = NULL_INTERVAL_ID; //Meaningless for raw encounter layout.
			tableRow["IncludeMissingValues"] = row.IncludeMissingValues;
			tableRow["IsInCalculation"] = 0;
			tableRow["DisplayOrder"] = row.DisplayOrder; //Meaningfull only for raw encounter layout.

			displayTable.Rows.Add(tableRow);
		}

		/// <summary>
		/// Used only in collapsed format. Unlike the non-collapsed version, it keeps the input
		/// row's IntervalId, so each interval gets its own column.
		/// </summary>
		private void AddRowForNormalVariableInCollapsedFormat(DataTable displayTable, DataSetInputVariableRow row)
		{
			DataRow tableRow = displayTable.NewRow();

			//Normal variable details.
			tableRow["DataSetOutputVariableId"] = -1; //Meaningless for normal variables.
			tableRow["EntityId"] = row.EntityId;
			tableRow["EntityTypeId"] = row.EntityTypeId;
			tableRow["VariableTypeId"] = row.VariableTypeId;
			tableRow["CategoryId"] = row.CategoryId;
			tableRow["IntervalId"] = row.IntervalId;
			tableRow["IncludeMissingValues"] = row.IncludeMissingValues;
			tableRow["IsInCalculation"] = 0;
			tableRow["DisplayOrder"] = row.DisplayOrder; //Meaningfull only for raw encounter layout.

			displayTable.Rows.Add(tableRow);
		}

		private void AddRowForCalculatedVariable(DataSetOutputVariableRow outputRow, DataTable displayTable, int intervalId)
		{
			//Determine VariableGroupCategory by trying to guess.
			VariableGroupCategory variableGroupCategory;
			// The category set here becomes the column's VariableGroupCategory and is passed on to
			// ExportColumnDefinition.
			if (CalculatedVariable.IsIntervalBased(outputRow))
			{
				variableGroupCategory = VariableGroupCategory.CalculationByInterval;
			}
			else
			{
				variableGroupCategory = VariableGroupCategory.CalculationBySubjectEncounter;
			}

			DataRow tableRow = displayTable.NewRow();

			//Calculated variable details.
			tableRow["DataSetOutputVariableId"] = outputRow.DataSetOutputVariableId;
			tableRow["EntityId"] = NULL_INTERVAL_ID; //Meaningless for calculated variables.
			tableRow["EntityTypeId"] = EntityType.Variable; //Required for getting pick list values.
			// Stored as an int so that PopulateColumnInformation can rebuild it with
			// VariableType.GetByInt.
			VariableType variableType = CalculatedVariable.DetermineVariableType(outputRow);
			tableRow["VariableTypeId"] = variableType.IntValue;
			tableRow["CategoryId"] = (int)variableGroupCategory;
			tableRow["IntervalId"] = intervalId;
			tableRow["IncludeMissingValues"] = outputRow.IncludeMissingValues;
			tableRow["IsInCalculation"] = 1;
			tableRow["DisplayOrder"] = outputRow.DisplayOrder;

			displayTable.Rows.Add(tableRow);
		}

		/// <summary>
		/// Returns an empty string for NULL_INTERVAL_ID; otherwise the 1-based sequence as text, or
		/// "0" for an unknown id.
		/// </summary>
		private string GetIntervalSequenceAsString(int intervalId)
		{
			if (intervalId == NULL_INTERVAL_ID)
			{
				return string.Empty;
			}

			return GetIntervalSequence(intervalId).ToString();
		}

		private VariableMedicationMetaDataRow GetVariableMedicationRow(int entityId, int entityTypeId, int categoryId)
		{
			VariableMedicationMetaDataRow row = _metaDataDS.VariableMedicationMetaData.FindByEntityIdEntityTypeIdCategoryId(entityId, entityTypeId, categoryId);
			return row;
		}

		private DataSetIntervalRow GetDataSetIntervalRow(int dataSetOutputVariableId, int intervalId)
		{
			DataSetIntervalRow row = _metaDataDS.DataSetInterval.FindByDataSetOutputVariableIdIntervalId(dataSetOutputVariableId, intervalId);
			return row;
		}

		private DataSetInputVariableRow[] GetCalculationInputVariableRows(int dataSetOutputVariableId)
		{
			// Builds a DataTable.Select expression such as "DataSetOutputVariableId=42" from the
			// integer id.
			string filter = "DataSetOutputVariableId=" + dataSetOutputVariableId;
			DataRow[] rows = _metaDataDS.DataSetInputVariable.Select(filter);
			return (DataSetInputVariableRow[])rows;
		}

		private DataSetOutputVariableRow GetOutputVariableRow(int dataSetOutputVariableId)
		{
			DataSetOutputVariableRow row = _metaDataDS.DataSetOutputVariable.FindByDataSetOutputVariableId(dataSetOutputVariableId);
			return row;
		}

		private SiteMetaDataRow GetSiteRow(int siteId)
		{
			SiteMetaDataRow row = _metaDataDS.SiteMetaData.FindBySiteId(siteId);
			return row;
		}

		private void SetDoesIncludeEncounterAndStatusInformation()
		{
			// Both flags reset first, so a repeated call reflects only the current input
			// variables.
			_doesIncludeStatusInformation = false;
			_doesIncludeEncounterInformation = false;

			string systemVariableIds = SystemVariableEnum.IntervalStatusNumber.IntValue + "," +
				SystemVariableEnum.IntervalStatusText.IntValue;
			// Matches system variables among the input variables only, for example "EntityId IN
			// (a,b) AND EntityTypeId=t".
			string filterString = "EntityId IN (" + systemVariableIds + ") AND EntityTypeId=" + (int)EntityType.SystemVariable;
			DataRow[] columns = _metaDataDS.DataSetInputVariable.Select(filterString);
			// Either interval status variable sets both flags and skips the second query.
			if (columns.Length > 0)
			{
				_doesIncludeStatusInformation = true;
				_doesIncludeEncounterInformation = true;
				return;
			}

			systemVariableIds = SystemVariableEnum.EncounterDate.IntValue + "," +
				SystemVariableEnum.EncounterExpectedDate.IntValue + "," +
				SystemVariableEnum.Delta.IntValue;
			filterString = "EntityId IN (" + systemVariableIds + ") AND EntityTypeId=" + (int)EntityType.SystemVariable;
			columns = _metaDataDS.DataSetInputVariable.Select(filterString);
			// Encounter date, expected date or delta set only the encounter flag; the status flag
			// stays false.
			if (columns.Length > 0)
			{
				_doesIncludeEncounterInformation = true;
			}
		}

		public SpssColumnAttributesValue GetColumnDataAttributes(int columnNumber)
		{
			// Attributes are rebuilt on each call and not cached.
			SpssColumnAttributesValue attributes = CreateDynamicDataColumnAttribute(columnNumber);
			return attributes;
		}

		private SpssColumnAttributesValue CreateDynamicDataColumnAttribute(int columnNumber)
		{
			ExportColumnDefinition columnDefinition = GetColumnDefinition(columnNumber);
			VariableType variableType = columnDefinition.VariableType;
			EntityType entityType = columnDefinition.EntityType;
			// CreateColumnName is called with false and with true, and the two names are passed on
			// separately.
			string columnName = columnDefinition.CreateColumnName(false);
			string baseSpssVariableName = columnDefinition.CreateColumnName(true);

			SpssColumnAttributesValue attributes;
			if (columnDefinition.OutputVariableType == OutputVariableType.Original)
			{
				int variableId = columnDefinition.EntityId;
				int categoryId = (int)columnDefinition.VariableGroupCategory;
				VariableMedicationMetaDataRow medicationRow = GetVariableMedicationRow(variableId, (int)entityType, categoryId);
				// A null FieldSize is passed as 0.
				int fieldSize = (medicationRow.IsFieldSizeNull()) ? 0 : medicationRow.FieldSize;
				attributes = new SpssColumnAttributesValue(NULL_INTERVAL_ID, variableId, entityType, OutputVariableType.Original, variableType, columnName, baseSpssVariableName, fieldSize);
			}
			else
			{
				int dataSetOutputVariableId = columnDefinition.DataSetOutputVariableId;
				OutputVariableType outputVariableType = columnDefinition.OutputVariableType;
				// Calculated columns pass the output variable id in the first id argument and
				// NULL_INTERVAL_ID in the second, the reverse of original columns. They get a
				// fixed 10 where original columns get their FieldSize.
				attributes = new SpssColumnAttributesValue(dataSetOutputVariableId, NULL_INTERVAL_ID, entityType, outputVariableType, variableType, columnName, baseSpssVariableName, 10);
			}
			return attributes;
		}

		public DataSetExportPickListAndMissingValuesDataSet PickListElementsAndMissingValues
		{
			get
			{
				if (_pickListElementsAndMissingValues == null)
				{
					// Loaded once per instance for this data set id. Whether status entries are
					// added depends on DoesIncludeEncounterInformation at the moment of this first
					// read.
					_pickListElementsAndMissingValues = VariableManager.GetPickListElementsAndMissingValuesForDataSet(_dataSetId);
					
					if (DoesIncludeEncounterInformation)
					{
						int intervalVarId = SystemVariableEnum.IntervalStatusNumber.IntValue;

						// Status entries are added only when the IntervalStatusNumber system
						// variable has a metadata row in the CalculationByInterval category.
						VariableMedicationMetaDataRow medicationRow = GetVariableMedicationRow(intervalVarId, (int) EntityType.SystemVariable, (int) VariableGroupCategory.CalculationByInterval);
						if (medicationRow != null)
						{
							IDictionary statuses = ListManager.Instance.SelectSubjectIntervalStatuses();
							foreach (DictionaryEntry entry in statuses)
							{
								PickListAndMissingValueRow pickListRow = _pickListElementsAndMissingValues.PickListAndMissingValue.NewPickListAndMissingValueRow();
								pickListRow.OutputVariableTypeId = (int) OutputVariableType.Original; //Original.
								pickListRow.VariableId = SystemVariableEnum.IntervalStatusNumber.IntValue;
								// Each status key serves as both the element value and the
								// DisplayOrder; for example, key 3 gives value 3 and DisplayOrder
								// 3. The dictionary value becomes the display name.
								pickListRow.VariablePickListElementValue = ((int)entry.Key);
								pickListRow.DisplayName = ((string)entry.Value);
								pickListRow.DisplayOrder = (short)((int)entry.Key);
								pickListRow.IsMissingValue = false;
								_pickListElementsAndMissingValues.PickListAndMissingValue.AddPickListAndMissingValueRow(pickListRow);
							}
						}
					}
				}
				return _pickListElementsAndMissingValues;
			}
			// Views already cached by the three DataView properties keep the table they were built
			// on.
			set { _pickListElementsAndMissingValues = value; }
		}

		public DataView PickListViewByDataSetOutputVariableIdAndPickListValue
		{
			get
			{
				if (_pickListViewByDataSetOutputVariableIdAndPickListValue == null)
				{
					PickListAndMissingValueDataTable table = PickListElementsAndMissingValues.PickListAndMissingValue;
					const string RowFilter = "VariablePickListElementValue IS NOT NULL";
					// Find on this view takes a DataSetOutputVariableId and an element value, in
					// that order. Rows without an element value are excluded.
					const string Sort = "DataSetOutputVariableId,VariablePickListElementValue";
					_pickListViewByDataSetOutputVariableIdAndPickListValue = new DataView(table, RowFilter, Sort, DataViewRowState.CurrentRows);
				}
				return _pickListViewByDataSetOutputVariableIdAndPickListValue;
			}
		}

		public DataView PickListViewByVariableIdAndPickListValue
		{
			get
			{
				if (_pickListViewByVariableIdAndPickListValue == null)
				{
					PickListAndMissingValueDataTable table = PickListElementsAndMissingValues.PickListAndMissingValue;
					// Restricted to rows whose DataSetOutputVariableId is -1. Find takes a
					// VariableId and an element value.
					const string RowFilter = "DataSetOutputVariableId = -1 AND VariablePickListElementValue IS NOT NULL";
					const string Sort = "VariableId,VariablePickListElementValue";
					_pickListViewByVariableIdAndPickListValue = new DataView(table, RowFilter, Sort, DataViewRowState.CurrentRows);
				}
				return _pickListViewByVariableIdAndPickListValue;
			}
		}

		public DataView MissingValuesByVariableId
		{
			get
			{
				if (_missingValuesByVariableId == null)
				{
					PickListAndMissingValueDataTable table = PickListElementsAndMissingValues.PickListAndMissingValue;
					// Only rows with a MissingValueBegin are included, sorted so that lookups go
					// by VariableId.
					const string RowFilter = "MissingValueBegin IS NOT NULL";
					const string Sort = "VariableId";
					_missingValuesByVariableId = new DataView(table, RowFilter, Sort, DataViewRowState.CurrentRows);
				}
				return _missingValuesByVariableId;
			}
		}

		public static PickListAndMissingValueRow NullPickListRow
		{
			get
			{
				if (_nullPickListRow == null)
				{
					DataSetExportPickListAndMissingValuesDataSet dataSet = new DataSetExportPickListAndMissingValuesDataSet();
					PickListAndMissingValueRow row = dataSet.PickListAndMissingValue.NewPickListAndMissingValueRow();
					// The row sits in its own small dataset, apart from any export data.
					// Int16.MaxValue as DisplayOrder puts it after every real element when sorted
					// by DisplayOrder.
					row.VariableId = Int32.MinValue;
					row.VariablePickListElementValue = (Decimal) ConstantsCore.DECIMAL_NULL_CONSTANT;
					row.DisplayName = "Null";
					row.DisplayOrder = (short)Int16.MaxValue;
					row.IsMissingValue = false;
					dataSet.PickListAndMissingValue.AddPickListAndMissingValueRow(row);
					_nullPickListRow = row;
				}
				return _nullPickListRow;
			}
		}
	}
}
