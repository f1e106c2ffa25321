/*
 * Builds and holds the column layout and lookup data used to export one data set. CreateInstance
 * picks a collapsed or not-collapsed subclass from the options, and the internal Initialize call
 * must run before most other members: it copies the data set, intervals and sites, sets the
 * raw-export and encounter/status flags, has the subclass create each column, then sorts and
 * numbers the columns. The pick-list and missing-value table is loaded on first use and extended
 * with interval, site and status rows. Four cached DataViews index that table by variable or
 * output-variable id, with or without a value, for display-name and missing-value lookups.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.Security;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core;
using PickListAndMissingValueDataTable = CymeVik.Data.Xsd.DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueDataTable;
using PickListAndMissingValueRow = CymeVik.Data.Xsd.DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueRow;

#endregion

namespace CymeVik.Business.DataSets.Export
{
    public abstract class DataSetExportMetaData
    {
        /// <summary>
        /// Sentinel interval id; GetIntervalName returns an empty string for it without looking
        /// anything up.
        /// </summary>
        public const int NULL_INTERVAL_ID = -1;

        private readonly int _dataSetId;
        /// <summary>
        /// Both interval fields stay null until Initialize assigns them, so GetInterval,
        /// GetIntervalName and the pick-list load fail if called earlier.
        /// </summary>
        private List<ExportMetaDataIntervalRecord> _intervalsToExecuteFor;
        private IDictionary<int, ExportMetaDataIntervalRecord> _intervalToExecuteForByIntervalId;
        private DataSetExportOptions _options;
        /// <summary>
        /// Filled on the first read of PickListElementsAndMissingValues, or replaced directly
        /// through SetPickListsAndMissingValuesForTest.
        /// </summary>
        private PickListAndMissingValueDataTable _pickListElementsAndMissingValues;
        private IDictionary<int, string> _subjectIntervalStatuses;
        /// <summary>
        /// Each of these views is built once over the pick-list table and cached; the sort key
        /// chosen for each decides which keys its FindRows accepts.
        /// </summary>
        private DataView _pickListViewByDataSetOutputVariableId;
        private DataView _pickListViewByDataSetOutputVariableIdAndValue;
        private DataView _pickListViewByVariableId;
        private DataView _pickListViewByVariableIdAndValue;
        private DataRowView[] _pickListViewForCheckboxVariables;
        
        /// <summary>
        /// Read from the resource provider once, when the instance is constructed; these become the
        /// display names of the synthetic checkbox rows.
        /// </summary>
        private readonly string _noText = ApplicationContext.ResourceProvider.GetText(ResourceType.Literal, "No");
        private readonly string _yesText = ApplicationContext.ResourceProvider.GetText(ResourceType.Literal, "Yes");

        private readonly List<ExportColumnDefinition> _columns = new List<ExportColumnDefinition>(64);
        /// <summary>
        /// Keyed by DataSetOutputVariableId; only columns whose OutputVariableType is not None get
        /// an entry.
        /// </summary>
        private readonly IDictionary<int, CalculatedVariable> _calculatedVariable = new Dictionary<int, CalculatedVariable>();

        protected DataSetExportMetaData(int dataSetId, DataSetExportOptions options)
        {
            _dataSetId = dataSetId;
            _options = options;
        }

        /// <summary>
        /// The concrete type is fixed here from AreIntervalsCollapsed, which is why
        /// ResetExportOptions refuses to change that flag later.
        /// </summary>
        public static DataSetExportMetaData CreateInstance(int dataSetId, DataSetExportOptions options)
        {
            if (options.AreIntervalsCollapsed)
            {
                return new DataSetExportMetaDataCollapsed(dataSetId, options);
            }
            return new DataSetExportMetaDataNotCollapsed(dataSetId, options);
        }

        public abstract ExportColumnDefinition GetColumnDefinitionByOutputVariableId(int outputVariableId);

        /// <summary>
        /// Relies on the mapping that the subclass fills in through
        /// AddToOutputVariableToColumnMapping during Initialize.
        /// </summary>
        public abstract int GetColumnNumber(int outputVariableId);

        public List<ExportColumnDefinition> Columns
        {
            get { return _columns; }
        }

        public DataSet DataSet { get; private set; }

        public int DataSetId
        {
            get { return _dataSetId; }
        }

        /// <summary>
        /// Initialize can set this to true; it is never set back to false there.
        /// </summary>
        public bool DoesIncludeEncounterInformation { get; set; }

        public bool DoesIncludeStatusInformation { get; private set; }

        public DataSetExportOptions ExportOptions
        {
            get { return _options; }
        }

        /// <summary>
        /// Set by Initialize: true when any interval to execute for is not fixed.
        /// </summary>
        public bool IsRawExport { get; set; }

        public List<ExportMetaDataIntervalRecord> IntervalsToExecuteFor
        {
            get { return _intervalsToExecuteFor; }
        }

        public IDictionary<int, ExportMetaDataIntervalRecord> IntervalToExecuteForByIntervalId
        {
            get { return _intervalToExecuteForByIntervalId; }
        }

        public int NumberOfColumns
        {
            get { return _columns.Count; }
        }

        public IDictionary<int, Site> SiteDictionary { get; set; }

        public IList<Site> SiteList { get; set; }

        /// <summary>
        /// Uses the dictionary indexer, so an id that has no calculated variable, such as a plain
        /// variable column, throws KeyNotFoundException.
        /// </summary>
        public CalculatedVariable GetCalculatedVariable(int dataSetOutputVariableId)
        {
            return _calculatedVariable[dataSetOutputVariableId];
        }

        public string NoText
        {
            get { return _noText; }
        }

        public string YesText
        {
            get { return _yesText; }
        }

        /// <summary>
        /// Checkbox columns have no stored pick list, so two synthetic rows are built once and
        /// cached: No and Yes, which differ only in a 0/1 field and in their display names.
        /// </summary>
        public DataRowView[] PickListViewForCheckboxVariables
        {
            get
            {
                if (_pickListViewForCheckboxVariables == null)
                {
                    var dataTable = new PickListAndMissingValueDataTable();
                    const bool IS_MISSING_VALUE = false;
                    dataTable.AddPickListAndMissingValueRow(-1, -1, 0, -1, -1, -1, 0, -1, -1, _noText, 0, IS_MISSING_VALUE);
                    dataTable.AddPickListAndMissingValueRow(-1, -1, 0, -1, -1, -1, 1, -1, -1, _yesText, 0, IS_MISSING_VALUE);
                    var rowViews = dataTable.AsDataView().Cast<DataRowView>().Select(rowView => rowView);
                    _pickListViewForCheckboxVariables = rowViews.ToArray();
                }
                return _pickListViewForCheckboxVariables;
            }
        }

        /// <summary>
        /// Returns matching columns in the current column order; checkbox is tested on its own
        /// because IsCategorical is not relied on to include it.
        /// </summary>
        public List<ExportColumnDefinition> GetCategoricalAndCheckboxColumnDefinitions()
        {
            List<ExportColumnDefinition> columnDefinitions = new List<ExportColumnDefinition>();
            foreach (ExportColumnDefinition columnDefinition in _columns)
            {
                if (columnDefinition.VariableType.IsCategorical() || columnDefinition.VariableType == VariableType.CHECKBOX)
                {
                    columnDefinitions.Add(columnDefinition);
                }
            }
            return columnDefinitions;
        }

        public ExportColumnDefinition GetColumnDefinition(int columnNumber)
        {
            // A plain list index, so the number must lie between 0 and NumberOfColumns - 1; after
            // Initialize it matches the column's ColumnNumber.
            return _columns[columnNumber];
        }

        /// <summary>
        /// Case-insensitive match that returns the first hit in sorted column order, or null when
        /// no column has that export name.
        /// </summary>
        public ExportColumnDefinition GetColumnDefinitionByDataExportName(string dataExportName)
        {
            foreach (ExportColumnDefinition columnDefinition in _columns)
            {
                if (StringUtils.IsEqualIgnoreCase(dataExportName, columnDefinition.DataExportName))
                {
                    return columnDefinition;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns an empty string both for the sentinel id and for an id that is not among the
        /// intervals to execute for.
        /// </summary>
        public string GetIntervalName(int intervalId)
        {
            if (intervalId == NULL_INTERVAL_ID)
            {
                return string.Empty;
            }

            ExportMetaDataIntervalRecord exportMetaDataIntervalRecord = GetInterval(intervalId);

            if (exportMetaDataIntervalRecord == null)
            {
                return string.Empty;
            }
            return exportMetaDataIntervalRecord.IntervalName;
        }

        public ExportMetaDataIntervalRecord GetInterval(int intervalId)
        {
            ExportMetaDataIntervalRecord exportMetaDataIntervalRecord;

            if (IntervalToExecuteForByIntervalId.TryGetValue(intervalId, out exportMetaDataIntervalRecord))
            {
                return exportMetaDataIntervalRecord;
            }
            return null;
        }

        public List<ExportColumnDefinition> GetNumericColumnDefinitions()
        {
            List<ExportColumnDefinition> columnDefinitions = new List<ExportColumnDefinition>();
            foreach (ExportColumnDefinition columnDefinition in _columns)
            {
                if (columnDefinition.VariableType.HasNumericValue())
                {
                    columnDefinitions.Add(columnDefinition);
                }
            }
            return columnDefinitions;
        }

        /// <summary>
        /// Needs SiteDictionary to be set, which Initialize does; an unknown site id yields an
        /// empty string.
        /// </summary>
        public string GetSiteName(int siteId)
        {
            Site site;

            if (SiteDictionary.TryGetValue(siteId, out site))
            {
                return site.SiteName;
            }
            return "";
        }

        /// <summary>
        /// Returns the found Site's own SiteId as text, or an empty string when the key is absent.
        /// </summary>
        public string GetSiteId(int siteId)
        {
            Site site;

            if (SiteDictionary.TryGetValue(siteId, out site))
            {
                return site.SiteId.ToString();
            }
            return "";
        }

        /// <summary>
        /// The concrete subclass was chosen from AreIntervalsCollapsed, so a change there throws.
        /// If Initialize turned that flag off for a raw export, the new options must have it off
        /// too.
        /// </summary>
        public void ResetExportOptions(DataSetExportOptions options)
        {
            if (_options.AreIntervalsCollapsed != options.AreIntervalsCollapsed)
            {
                throw new Exception("Cannot reset options if property AreIntervalsCollapsed has changed.");
            }

            // The first column is taken as representative: UseExportName is copied onto every
            // column only when column 0 differs from the new options.
            if (_columns != null && _columns.Count > 0 && _columns[0].UseExportName != options.UseExportName)
            {
                foreach (ExportColumnDefinition columnDefinition in _columns)
                {
                    columnDefinition.UseExportName = options.UseExportName;
                }
            }
            _options = options;
        }

        /// <summary>
        /// The order matters. The data set and interval fields must be set before any pick-list
        /// use. The flags are set before the columns are built. Reordering runs last, so the column
        /// numbers and the subclass mapping reflect the sorted order.
        /// </summary>
        internal void Initialize(ExportMetaDataInitializationData initializationData)
        {
            DataSet = initializationData.DataSet;
            // Runs first because it can switch AreIntervalsCollapsed off in the options before any
            // column is created.
            SetIsRawExport(initializationData);
            SetDoesIncludeEncounterAndStatusInformation(initializationData);
            _intervalsToExecuteFor = initializationData.IntervalsToExecuteFor;
            _intervalToExecuteForByIntervalId = initializationData.IntervalToExecuteForByIntervalId;
            SiteDictionary = initializationData.SiteDictionary;
            SiteList = initializationData.Sites;

            foreach (ExportMetaDataColumnDataRecord columnData in initializationData.ColumnMetaData)
            {
                CreateColumnAndCalculatedVariable(initializationData, columnData);
            }

            ReorderColumnsSetColumnNumberAndPopulateMapping();
        }

        protected abstract void CreateColumnAndCalculatedVariable(ExportMetaDataInitializationData initializationData, ExportMetaDataColumnDataRecord columnData);

        /// <summary>
        /// Only calculated columns (OutputVariableType not None) get a CalculatedVariable built
        /// from their constituent records; a second column with the same DataSetOutputVariableId
        /// makes Dictionary.Add throw.
        /// </summary>
        protected void CreateCalculatedVariableIfNecessary(ExportMetaDataColumnDataRecord columnData, ExportMetaDataInitializationData initializationData)
        {
            if (columnData.OutputVariableType != OutputVariableType.None)
            {
                IEnumerable<ExportMetaDataCalculatedVariableRecord> constituantVariables = initializationData.CalculationConstituantVariables[columnData.DataSetOutputVariableId];
                CalculatedVariable calculatedVariable = new CalculatedVariable(columnData, constituantVariables);
                _calculatedVariable.Add(columnData.DataSetOutputVariableId, calculatedVariable);
            }
        }

        /// <summary>
        /// Sorting uses ExportColumnDefinition's own comparison; afterwards each column's
        /// ColumnNumber equals its list index. For example, three columns sorted to [C, A, B] get
        /// numbers 0, 1 and 2 in that order, and each DataSetOutputVariableId is mapped to that
        /// number.
        /// </summary>
        protected void ReorderColumnsSetColumnNumberAndPopulateMapping()
        {
            _columns.Sort();
            for (int columnNumber = 0; columnNumber < _columns.Count; columnNumber++)
            {
                ExportColumnDefinition exportColumn = _columns[columnNumber];
                exportColumn.ColumnNumber = columnNumber;
                AddToOutputVariableToColumnMapping(exportColumn.DataSetOutputVariableId, columnNumber);
            }
        }

        protected abstract void AddToOutputVariableToColumnMapping(int outputVariableId, int columnNumber);

        /// <summary>
        /// Scans every column: a plain variable column checks its own entity id, and a calculated
        /// column checks each constituent that is a variable. Other entity types are ignored.
        /// </summary>
        private void SetDoesIncludeEncounterAndStatusInformation(ExportMetaDataInitializationData initializationData)
        {
            foreach (ExportMetaDataColumnDataRecord columnData in initializationData.ColumnMetaData)
            {
                if (columnData.EntityType == DataSetExportableEntityType.Variable)
                {
                    // EntityId is nullable, so .Value throws if a variable column has no entity
                    // id.
                    SetDoesIncludeEncounterAndStatusInformationBasedOnVariable(columnData.EntityId.Value);
                }
                else if (columnData.OutputVariableType != OutputVariableType.None)
                {
                    var constituantVariables = initializationData.CalculationConstituantVariables[columnData.DataSetOutputVariableId];
                    foreach (var consituantVariable in constituantVariables)
                    {
                        if (consituantVariable.EntityType == DataSetExportableEntityType.Variable)
                        {
                            SetDoesIncludeEncounterAndStatusInformationBasedOnVariable(consituantVariable.EntityId.Value);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// The interval status id or name needs both status and encounter data; encounter date,
        /// expected date and delta need only encounter data. Neither flag is ever cleared here, so
        /// one matching variable among many is enough.
        /// </summary>
        private void SetDoesIncludeEncounterAndStatusInformationBasedOnVariable(int variableId)
        {
            if (variableId == SystemVariableEnum.IntervalStatusId.IntValue || variableId == SystemVariableEnum.IntervalStatusName.IntValue)
            {
                DoesIncludeStatusInformation = true;
                DoesIncludeEncounterInformation = true;
            }
            else if (!DoesIncludeEncounterInformation && (variableId == SystemVariableEnum.EncounterDate.IntValue || variableId == SystemVariableEnum.EncounterExpectedDate.IntValue ||
                     variableId == SystemVariableEnum.Delta.IntValue))
            {
                DoesIncludeEncounterInformation = true;
            }
        }

        /// <summary>
        /// A single interval that is not fixed makes the whole export raw, and the loop stops at
        /// the first one found; IsIntervalFixed must have a value or .Value throws.
        /// </summary>
        private void SetIsRawExport(ExportMetaDataInitializationData initializationData)
        {
            bool isRawExport = false;
            foreach (ExportMetaDataIntervalRecord exportMetaDataIntervalRecord in initializationData.IntervalsToExecuteFor)
            {
                if (exportMetaDataIntervalRecord.IsIntervalFixed.Value == false)
                {
                    isRawExport = true;
                    break;
                }
            }
            IsRawExport = isRawExport;

            if (isRawExport)
            {
                // The options are changed after the subclass was chosen, so a collapsed instance
                // stays collapsed even though the options now say otherwise.
                _options.AreIntervalsCollapsed = false;
            }
        }

        public SpssColumnAttributesValue GetColumnDataAttributes(int columnNumber)
        {
            SpssColumnAttributesValue spssColumnAttributesValue = CreateDynamicDataColumnAttribute(columnNumber);
            return spssColumnAttributesValue; 
        }

        /// <summary>
        /// Wraps the definition at the given column number, so the same index range as
        /// GetColumnDefinition applies.
        /// </summary>
        private SpssColumnAttributesValue CreateDynamicDataColumnAttribute(int columnNumber)
        {
            ExportColumnDefinition exportColumnDefinition = GetColumnDefinition(columnNumber);
            return new SpssColumnAttributesValue(exportColumnDefinition);
        }

        /// <summary>
        /// Plain variables are matched by VariableId with type None, and calculated columns by
        /// DataSetOutputVariableId with any other type; both filters keep only rows flagged as
        /// missing values. Reading the table can trigger its lazy load.
        /// </summary>
        public PickListAndMissingValueRow[] GetMissingValueElements(ExportColumnDefinition columnDefinition)
        {
            if (columnDefinition.OutputVariableType == OutputVariableType.None)
            {
                string variableFilterCriteria = "VariableId=" + columnDefinition.EntityId + " AND OutputVariableTypeId=" + (int) OutputVariableType.None + " AND IsMissingValue= 1";
                return (PickListAndMissingValueRow[])PickListElementsAndMissingValues.Select(variableFilterCriteria);
            }
            else
            {
                string dataSetOutputVariableFilterCriteria = "DataSetOutputVariableId=" + columnDefinition.DataSetOutputVariableId + " AND OutputVariableTypeId <> " +
                                                             (int) OutputVariableType.None + " AND IsMissingValue= 1";
                return (PickListAndMissingValueRow[])PickListElementsAndMissingValues.Select(dataSetOutputVariableFilterCriteria);
            }
        }

        /// <summary>
        /// The output-variable id is turned into a column number by the subclass mapping; checkbox
        /// columns get the shared No/Yes rows and every other type goes to
        /// GetPickListViewForColumn, which may return null.
        /// </summary>
        public DataRowView[] GetPickListViewForCategoricalAndCheckboxVariables(int outputVariableId)
        {
            int columnNumber = GetColumnNumber(outputVariableId);
            var columndefinition = GetColumnDefinition(columnNumber);
            if (columndefinition.VariableType != VariableType.CHECKBOX)
            {
                return GetPickListViewForColumn(columndefinition);
            }
            return PickListViewForCheckboxVariables;
        }

        /// <summary>
        /// FindRows on the two-key sorted view needs keys in sort order, id then value. For
        /// example, id 12 with value 3 finds rows with DataSetOutputVariableId 12 and
        /// VariablePickListElementValue 3; the first row's DisplayName is returned, or an empty
        /// string when there is none.
        /// </summary>
        public string GetPicklistNameForOutputVariableAndValue(int outputVariableId, decimal value)
        {
            DataRowView[] dataRowViews = PickListViewByDataSetOutputVariableIdAndValue.FindRows(new object[] {outputVariableId, value});
            if (dataRowViews.Length == 0) return string.Empty;
            return dataRowViews[0].Row["DisplayName"].ToString();
        }

        /// <summary>
        /// Same lookup against plain variables, keyed by VariableId and value.
        /// </summary>
        public string GetPicklistNameForVariableAndValue(int variableId, decimal value)
        {
            DataRowView[] dataRowViews = PickListViewByVariableIdAndValue.FindRows(new object[] {variableId, value});
            if (dataRowViews.Length == 0) return string.Empty;
            return dataRowViews[0].Row["DisplayName"].ToString();
        }

        /// <summary>
        /// An unknown value counts as not missing; otherwise the answer is the IsMissingValue flag
        /// of the first matching row.
        /// </summary>
        public bool IsCategoricalVariableAMissingValue(int variableId, decimal value)
        {
            DataRowView[] dataRowViews = PickListViewByVariableIdAndValue.FindRows(new object[] { variableId, value });
            if (dataRowViews.Length == 0) return false;
            var result = (bool) dataRowViews[0].Row["IsMissingValue"];
            return result;
        }

        /// <summary>
        /// Checks every row of the variable against an inclusive range. With MissingValueBegin 97
        /// and MissingValueEnd 99, a value of 98 or 99 is missing and 100 is not.
        /// </summary>
        public bool IsNumericVariableAMissingValue(int variableId, decimal value)
        {
            var dataRowViews = PickListViewByVariableId.FindRows((object) variableId);
            foreach (var dataRowView in dataRowViews)
            {
                var missingValueBegin = (decimal)dataRowView["MissingValueBegin"];
                var missingValueEnd = (decimal)dataRowView["MissingValueEnd"];
                if (value >= missingValueBegin && value <= missingValueEnd)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces only the table; views already built keep pointing at the table they were built
        /// from.
        /// </summary>
        public void SetPickListsAndMissingValuesForTest(PickListAndMissingValueDataTable dataTable)
        {
            _pickListElementsAndMissingValues = dataTable;
        }

        /// <summary>
        /// Plain variable columns get rows only when their type is categorical; calculated columns
        /// of the two output-variable types are looked up by DataSetOutputVariableId; every other
        /// case returns null.
        /// </summary>
        public DataRowView[] GetPickListViewForColumn(ExportColumnDefinition columnDefinition)
        {
            if (columnDefinition.OutputVariableType == OutputVariableType.None)
            {
                if (!columnDefinition.VariableType.IsCategorical())
                {
                    return null;
                }
                return PickListViewByVariableId.FindRows(columnDefinition.EntityId);
            }
            if (columnDefinition.OutputVariableType == OutputVariableType.DataSetOutputVariable || columnDefinition.OutputVariableType == OutputVariableType.DataSetObservationOutputVariable)
            {
                return PickListViewByDataSetOutputVariableId.FindRows(columnDefinition.DataSetOutputVariableId);
            }

            return null;
        }

        /// <summary>
        /// Like GetPickListViewForColumn, but plain numeric variables are also looked up, so their
        /// missing-value range rows can be reached.
        /// </summary>
        public DataRowView[] GetPickListAndMissingValuesViewForColumn(ExportColumnDefinition columnDefinition)
        {
            if (columnDefinition.OutputVariableType == OutputVariableType.None)
            {
                if (!columnDefinition.VariableType.IsCategorical() && columnDefinition.VariableType!=VariableType.NUMERIC)
                {
                    return null;
                }
                return PickListViewByVariableId.FindRows(columnDefinition.EntityId);
            }
            if (columnDefinition.OutputVariableType == OutputVariableType.DataSetOutputVariable || columnDefinition.OutputVariableType == OutputVariableType.DataSetObservationOutputVariable)
            {
                return PickListViewByDataSetOutputVariableId.FindRows(columnDefinition.DataSetOutputVariableId);
            }

            return null;
        }

        /// <summary>
        /// Loaded once from the lookup resources, and read only when status information is
        /// included.
        /// </summary>
        private IDictionary<int, string> SubjectIntervalStatuses
        {
            get
            {
                if (_subjectIntervalStatuses == null)
                {
                    _subjectIntervalStatuses = ApplicationContext.ResourceProvider.GetList<int>(ResourceType.Lookup, "SubjectIntervalStatus");
                }
                return _subjectIntervalStatuses;
            }
        }

        /// <summary>
        /// On first read it loads the data set's stored rows and then appends synthetic ones.
        /// Intervals get display order 1..n in IntervalsToExecuteFor order, with their IntervalId
        /// as the value: intervals with ids 7 and 9 become rows ordered 1 and 2 with values 7 and
        /// 9. Sites follow the same pattern and also record SiteId. Status rows use the lookup key
        /// as both order and value.
        /// </summary>
        private PickListAndMissingValueDataTable PickListElementsAndMissingValues
        {
            get
            {
                if (_pickListElementsAndMissingValues == null)
                {
                    _pickListElementsAndMissingValues = VariableManager.GetPickListElementsAndMissingValuesForDataSet(_dataSetId);

                    for (int i = 0; i < _intervalsToExecuteFor.Count; i++)
                    {
                        AddPickListElement(SystemVariableEnum.Interval.IntValue, _intervalsToExecuteFor[i].IntervalName, i + 1, _intervalsToExecuteFor[i].IntervalId);
                    }

                    for (int i = 0; i < SiteList.Count; i++)
                    {
                        Site site = SiteList[i];
                        var pickListAndMissingValueRow = AddPickListElement(SystemVariableEnum.Site.IntValue, site.SiteName, i + 1, site.SiteId);
                        pickListAndMissingValueRow.SiteId = site.SiteId;
                    }

                    if (DoesIncludeStatusInformation)
                    {
                        foreach (KeyValuePair<int, string> intervalStatus in SubjectIntervalStatuses)
                        {
                            AddPickListElement(SystemVariableEnum.IntervalStatusId.IntValue, intervalStatus.Value, intervalStatus.Key, intervalStatus.Key);
                        }
                    }
                }

                return _pickListElementsAndMissingValues;
            }
        }

        /// <summary>
        /// Synthetic rows always carry DataSetOutputVariableId -1 and are never missing values; the
        /// row is returned so callers can set further fields, as the site loop does with SiteId.
        /// </summary>
        private PickListAndMissingValueRow AddPickListElement(int variableId, string displayName, int displayOrder, int value)
        {
            var pickListAndMissingValueRow = _pickListElementsAndMissingValues.NewPickListAndMissingValueRow();
            pickListAndMissingValueRow.DataSetOutputVariableId = -1;
            pickListAndMissingValueRow.OutputVariableTypeId = 0;
            pickListAndMissingValueRow.VariableId = variableId;
            pickListAndMissingValueRow.VariablePickListElementValue = value;
            pickListAndMissingValueRow.DisplayName = displayName;
            pickListAndMissingValueRow.DisplayOrder = displayOrder;
            pickListAndMissingValueRow.IsMissingValue = false;

            _pickListElementsAndMissingValues.AddPickListAndMissingValueRow(pickListAndMissingValueRow);
            return pickListAndMissingValueRow;
        }

        /// <summary>
        /// Limited to the two output-variable types and sorted by DataSetOutputVariableId alone, so
        /// FindRows takes that single key.
        /// </summary>
        private DataView PickListViewByDataSetOutputVariableId
        {
            get
            {
                if (_pickListViewByDataSetOutputVariableId == null)
                {
                    PickListAndMissingValueDataTable dataTable = PickListElementsAndMissingValues;
                    string rowFilter = "OutputVariableTypeId IN (" + (int) OutputVariableType.DataSetOutputVariable + "," + (int) OutputVariableType.DataSetObservationOutputVariable + ")";
                    _pickListViewByDataSetOutputVariableId = new DataView(dataTable, rowFilter, "DataSetOutputVariableId", DataViewRowState.CurrentRows);
                }
                return _pickListViewByDataSetOutputVariableId;
            }
        }

        /// <summary>
        /// The two-column sort makes FindRows expect an array of output-variable id and value, in
        /// that order.
        /// </summary>
        private DataView PickListViewByDataSetOutputVariableIdAndValue
        {
            get
            {
                if (_pickListViewByDataSetOutputVariableIdAndValue == null)
                {
                    PickListAndMissingValueDataTable dataTable = PickListElementsAndMissingValues;
                    string rowFilter = "OutputVariableTypeId IN (" + (int)OutputVariableType.DataSetOutputVariable + "," + (int)OutputVariableType.DataSetObservationOutputVariable + ")";
                    _pickListViewByDataSetOutputVariableIdAndValue = new DataView(dataTable, rowFilter, "DataSetOutputVariableId,VariablePickListElementValue", DataViewRowState.CurrentRows);
                }
                return _pickListViewByDataSetOutputVariableIdAndValue;
            }
        }

        /// <summary>
        /// Limited to plain variables (type None) and sorted by VariableId, so FindRows returns
        /// every pick-list and missing-value row of one variable.
        /// </summary>
        private DataView PickListViewByVariableId
        {
            get
            {
                if (_pickListViewByVariableId == null)
                {
                    PickListAndMissingValueDataTable dataTable = PickListElementsAndMissingValues;
                    string rowFilter = "OutputVariableTypeId=" + (int) OutputVariableType.None;
                    _pickListViewByVariableId = new DataView(dataTable, rowFilter, "VariableId", DataViewRowState.CurrentRows);
                }
                return _pickListViewByVariableId;
            }
        }

        /// <summary>
        /// Sorted by VariableId and then value, so FindRows takes an array of variable id and
        /// value, in that order.
        /// </summary>
        private DataView PickListViewByVariableIdAndValue
        {
            get
            {
                if (_pickListViewByVariableIdAndValue == null)
                {
                    PickListAndMissingValueDataTable dataTable = PickListElementsAndMissingValues;
                    string rowFilter = "OutputVariableTypeId=" + (int)OutputVariableType.None;
                    _pickListViewByVariableIdAndValue = new DataView(dataTable, rowFilter, "VariableId,VariablePickListElementValue", DataViewRowState.CurrentRows);
                }
                return _pickListViewByVariableIdAndValue;
            }
        }
    }
}
