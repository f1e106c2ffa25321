/*
 * Holds the column layout and lookup tables used while exporting a data set. A factory picks the
 * collapsed or non-collapsed subclass, and the shared constructor fills the columns from
 * initialization data, then sorts and numbers them. Subclasses decide how many columns each
 * output-variable record yields and whether an output-variable-to-column map is kept. Pick-list
 * labels, missing-value rows and system-variable choices (intervals, sites, statuses) are loaded
 * lazily into one table on first use, and four sorted views over it answer lookups by variable id
 * or output variable id and by value. Initialize must run before the table is first read, because
 * the appended rows come from the interval list, site list and status flag it sets.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using CymeVik.Business.Security;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.DataSets.Export
{
    /// <summary>
    /// Instances come from CreateInstance or the subclass constructors; the base constructor calls
    /// the abstract column hooks, so the overrides run before any subclass constructor body.
    /// </summary>
    public abstract class DataSetExportMetaData : IDisposable
    {
        /// <summary>
        /// Returned as "no interval" by GetIntervalName's check, and also used as the -1
        /// placeholder id in rows this class adds to the pick-list table.
        /// </summary>
        public const int NullIntervalId = -1;

        /// <summary>
        /// Localized labels read once per instance; they label the two rows of the checkbox pick
        /// list.
        /// </summary>
        private readonly string _noText = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "No");
        private readonly string _yesText = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "Yes");
        
        /// <summary>
        /// Keyed by DataSetOutputVariableId; holds entries only for columns whose
        /// OutputVariableType is not Normal, and each entry is disposed in Dispose.
        /// </summary>
        private readonly IDictionary<int, CalculatedVariable> _calculatedVariables = new Dictionary<int, CalculatedVariable>();

        /// <summary>
        /// Lazily built status caches; null means not yet loaded.
        /// </summary>
        private IDictionary<int, string> _dataCompletionStatuses;
        private IDictionary<int, string> _enrollmentStatuses;

        private DataSetExportOptions _options;

        /// <summary>
        /// Loaded on first read of PickListElementsAndMissingValues, unless
        /// SetPickListsAndMissingValuesForTest replaced it before that.
        /// </summary>
        private DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueDataTable _pickListElementsAndMissingValues;

        private IDictionary<int, string> _subjectIntervalStatuses;

        /// <summary>
        /// Sorted views over the pick-list table, each created on first use; FindRows on them needs
        /// keys in the same order as the view's sort columns.
        /// </summary>
        private DataView _pickListViewByDataSetOutputVariableId;
        private DataView _pickListViewByDataSetOutputVariableIdAndValue;
        private DataView _pickListViewByVariableId;
        private DataView _pickListViewByVariableIdAndValue;
        /// <summary>
        /// Two fixed rows shared by every checkbox column.
        /// </summary>
        private DataRowView[] _pickListViewForCheckboxVariables;

        /// <summary>
        /// The collapsed layout is chosen only when collapsing is requested and no interval is
        /// non-fixed; with a non-fixed interval the non-collapsed class is used even if
        /// CollapseIntervals is true, and SetIsRawExport then clears that flag in the stored
        /// options.
        /// </summary>
        public static DataSetExportMetaData CreateInstance(int dataSetId, DataSetExportOptions options, ExportMetaDataInitializationData initializationData)
        {
            if (options.CollapseIntervals && !initializationData.HasNonFixedInterval)
            {
                return new DataSetExportMetaDataCollapsed(dataSetId, options, initializationData);
            }
            else
            {
                return new DataSetExportMetaDataNotCollapsed(dataSetId, options, initializationData);
            }
        }

        public DataSet DataSet { get; private set; }

        public int DataSetId { get; }

        /// <summary>
        /// Set during initialization when the data set's encounter filters or any selected system
        /// variable need encounter rows; the class's own logic only ever sets it to true.
        /// </summary>
        public bool DoesIncludeEncounterInformation { get; set; }

        public bool DoesIncludeStatusInformation { get; private set; }

        /// <summary>
        /// Setting this goes through ResetExportOptions, which can throw and also rewrites column
        /// naming.
        /// </summary>
        public DataSetExportOptions ExportOptions
        {
            get => _options;
            set => ResetExportOptions(value);
        }

        /// <summary>
        /// Starts out equal to HasNonFixedInterval from the initialization data.
        /// </summary>
        public bool IsRawExport { get; set; }

        /// <summary>
        /// Taken as given from the initialization data; the pick-list load uses this list's order
        /// for display order, while GetInterval reads the dictionary.
        /// </summary>
        public List<ExportMetaDataIntervalRecord> IntervalsToExecuteFor { get; private set; }

        public IDictionary<int, ExportMetaDataIntervalRecord> IntervalToExecuteForByIntervalId { get; private set; }

        public int NumberOfColumns => Columns.Count;

        public IDictionary<int, Site> SiteDictionary { get; set; }

        public IList<Site> SiteList { get; set; }

        /// <summary>
        /// Only the non-collapsed subclass supports these lookups; the collapsed one throws
        /// NotSupportedException because an output variable can span several columns there.
        /// </summary>
        public abstract ExportColumnDefinition GetColumnDefinitionByOutputVariableId(int outputVariableId);

        public abstract int GetColumnNumber(int outputVariableId);

        /// <summary>
        /// Throws KeyNotFoundException for an id whose column is Normal, since only non-Normal
        /// outputs get an entry.
        /// </summary>
        public CalculatedVariable GetCalculatedVariable(int dataSetOutputVariableId)
        {
            return _calculatedVariables[dataSetOutputVariableId];
        }

        public string NoText => _noText;

        public string YesText => _yesText;

        /// <summary>
        /// Built once per instance and then returned as the same cached array: a No row and a Yes
        /// row, the No row built with 0 and the Yes row with 1 in the fields where they differ.
        /// </summary>
        public DataRowView[] PickListViewForCheckboxVariables
        {
            get
            {
                if (_pickListViewForCheckboxVariables == null)
                {
                    var table = new DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueDataTable();
                    table.AddPickListAndMissingValueRow(NullIntervalId, NullIntervalId, 0, NullIntervalId,
                        NullIntervalId, NullIntervalId, 0, NullIntervalId, NullIntervalId, _noText, 0, false);
                    table.AddPickListAndMissingValueRow(NullIntervalId, NullIntervalId, 0, NullIntervalId,
                        NullIntervalId, NullIntervalId, 1, NullIntervalId, NullIntervalId, _yesText, 1, false);
                    // With no sort set, the view keeps the rows in the order they were added, so
                    // No comes before Yes.
                    var allRows = table.AsDataView().Cast<DataRowView>().Select(rowView => rowView);
                    _pickListViewForCheckboxVariables = allRows.ToArray();
                }

                return _pickListViewForCheckboxVariables;
            }
        }

        /// <summary>
        /// Keeps Columns order; includes any categorical type plus Checkbox.
        /// </summary>
        public List<ExportColumnDefinition> GetCategoricalAndCheckboxColumnDefinitions()
        {
            var columns = new List<ExportColumnDefinition>();
            foreach (ExportColumnDefinition definition in Columns)
            {
                if (definition.VariableType.IsCategorical() || definition.VariableType == VariableType.Checkbox)
                {
                    columns.Add(definition);
                }
            }
            return columns;
        }

        public ExportColumnDefinition GetColumnDefinition(int columnNumber)
        {
            return Columns[columnNumber];
        }

        /// <summary>
        /// Linear scan comparing names without regard to case; returns the first match in sorted
        /// column order, or null when none matches.
        /// </summary>
        public ExportColumnDefinition GetColumnDefinitionByDataExportName(string dataExportName)
        {
            foreach (ExportColumnDefinition columnDefinition in Columns)
            {
                if (StringUtils.IsEqualIgnoreCase(dataExportName, columnDefinition.DataExportName))
                {
                    return columnDefinition;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns an empty string both for NullIntervalId and for an id that is not among the
        /// intervals being exported.
        /// </summary>
        public string GetIntervalName(int intervalId)
        {
            if (intervalId == NullIntervalId)
            {
                return string.Empty;
            }

            var interval = GetInterval(intervalId);
            if (interval != null)
            {
                return interval.IntervalName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Null for an id not in IntervalToExecuteForByIntervalId.
        /// </summary>
        public ExportMetaDataIntervalRecord GetInterval(int intervalId)
        {
            return IntervalToExecuteForByIntervalId.TryGetValue(intervalId, out var interval) ? interval : null;
        }
        /// <summary>
        /// System-variable columns are left out even when their type is numeric.
        /// </summary>
        public List<ExportColumnDefinition> GetNumericNonSystemVariableColumnDefinitions()
        {
            var columns = new List<ExportColumnDefinition>();
            foreach (ExportColumnDefinition columnDefinition in Columns)
            {
                if (columnDefinition.EntityType != DataSetExportableEntityType.SystemVariable &&
                    columnDefinition.VariableType.HasNumericValue())
                {
                    columns.Add(columnDefinition);
                }
            }
            return columns;
        }

        /// <summary>
        /// Each site accessor returns an empty string for an unknown id; GetSiteId formats with the
        /// invariant culture so the text does not vary by locale.
        /// </summary>
        public string GetSiteName(int siteId)
        {
            return SiteDictionary.TryGetValue(siteId, out var site) ? site.SiteName : "";
        }
        public string GetSiteCode(int siteId)
        {
            return SiteDictionary.TryGetValue(siteId, out var site) ? site.SiteCode : "";
        }
        public string GetSiteId(int siteId)
        {
            return SiteDictionary.TryGetValue(siteId, out var site)
                ? site.SiteId.ToString(CultureInfo.InvariantCulture)
                : "";
        }

        /// <summary>
        /// CollapseIntervals must match the current options, which SetIsRawExport may already have
        /// forced to false, so passing true after that throws. When the naming choice differs from
        /// the first column's, every column's UseExportName is rewritten; the subclasses create all
        /// columns with the same value, so the first column stands for all.
        /// </summary>
        private void ResetExportOptions(DataSetExportOptions options)
        {
            if (_options.CollapseIntervals != options.CollapseIntervals)
            {
                throw new Exception("Cannot reset options if property CollapseIntervals has changed.");
            }

            // With no columns the loop is skipped and only the options are replaced.
            if (Columns?.Count > 0 && Columns[0].UseExportName != options.UseCodeForColumnName)
            {
                foreach (ExportColumnDefinition column in Columns)
                {
                    column.UseExportName = options.UseCodeForColumnName;
                }
            }

            _options = options;
        }

        /// <summary>
        /// Options are stored before Initialize because the subclass hooks read
        /// ExportOptions.UseCodeForColumnName while building columns.
        /// </summary>
        protected DataSetExportMetaData(int dataSetId, DataSetExportOptions options, ExportMetaDataInitializationData initializationData)
        {
            DataSetId = dataSetId;
            _options = options;
            Initialize(initializationData);
        }

        /// <summary>
        /// Only non-Normal output types get a calculated variable, built from their constituent
        /// variables; a repeated DataSetOutputVariableId makes the dictionary's Add throw.
        /// </summary>
        protected void CreateCalculatedVariableIfNecessary(ExportMetaDataColumnDataRecord columnData, ExportMetaDataInitializationData initializationData)
        {
            if (columnData.OutputVariableType != OutputVariableType.Normal)
            {
                var constituentVariables = initializationData.CalculationConstituentVariables[columnData.DataSetOutputVariableId];
                var calculatedVariable = new CalculatedVariable(columnData, constituentVariables);
                _calculatedVariables.Add(columnData.DataSetOutputVariableId, calculatedVariable);
            }
        }

        /// <summary>
        /// Order matters: DataSet and the interval and site collections are assigned before the
        /// column loop because the collapsed subclass filters intervals using DataSet, and the
        /// status flag is final before the pick-list table can be loaded. Columns are numbered only
        /// after every record has produced its columns.
        /// </summary>
        protected void Initialize(ExportMetaDataInitializationData initializationData)
        {
            DataSet = initializationData.DataSet;

            // Runs before the columns are built, since it may clear CollapseIntervals in the
            // stored options.
            SetIsRawExport(initializationData);
            SetDoesIncludeEncounterAndStatusInformation(initializationData);
            IntervalsToExecuteFor = initializationData.IntervalsToExecuteFor;
            IntervalToExecuteForByIntervalId = initializationData.IntervalToExecuteForByIntervalId;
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
        /// Sorts with ExportColumnDefinition's own ordering, then sets ColumnNumber to the list
        /// index and reports each pair to the subclass; three sorted columns get numbers 0, 1 and
        /// 2. A second call on the non-collapsed subclass would throw on the duplicate mapping
        /// keys.
        /// </summary>
        protected void ReorderColumnsSetColumnNumberAndPopulateMapping()
        {
            Columns.Sort();
            for (var i = 0; i < Columns.Count; i++)
            {
                var columnDefinition = Columns[i];
                columnDefinition.ColumnNumber = i;
                AddToOutputVariableToColumnMapping(columnDefinition.DataSetOutputVariableId, i);
            }
        }

        protected abstract void AddToOutputVariableToColumnMapping(int outputVariableId, int columnNumber);

        /// <summary>
        /// Encounter data is needed whenever subjects without encounters are excluded or only
        /// occurred encounters are kept; beyond that, system variables selected directly or used
        /// inside a calculation can switch the flags on.
        /// </summary>
        private void SetDoesIncludeEncounterAndStatusInformation(ExportMetaDataInitializationData initializationData)
        {
            if (!initializationData.DataSet.IncludeSubjectsWithNoEncounters || initializationData.DataSet.OnlyIncludeEncountersThatOccurred)
            {
                DoesIncludeEncounterInformation = true;
            }
            foreach (var columnData in initializationData.ColumnMetaData)
            {
                if (columnData.EntityType == DataSetExportableEntityType.SystemVariable)
                {
                    // A null EntityId is passed as 0.
                    SetDoesIncludeEncounterAndStatusInformationBasedOnVariable(columnData.EntityId.GetValueOrDefault());
                }
                else if (columnData.OutputVariableType != OutputVariableType.Normal)
                {
                    var calculationConstituentVariables = initializationData.CalculationConstituentVariables[columnData.DataSetOutputVariableId];
                    foreach (var calculationConstituentVariable in calculationConstituentVariables)
                    {
                        if (calculationConstituentVariable.EntityType == DataSetExportableEntityType.SystemVariable)
                        {
                            SetDoesIncludeEncounterAndStatusInformationBasedOnVariable(calculationConstituentVariable.EntityId.GetValueOrDefault());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Interval status id or name turns on both status and encounter information; the
        /// encounter-only variables are tested only while the encounter flag is still false, and
        /// neither flag is ever cleared here.
        /// </summary>
        private void SetDoesIncludeEncounterAndStatusInformationBasedOnVariable(int variableId)
        {
            if (variableId == SystemVariableEnum.IntervalStatusId.IntValue ||
                variableId == SystemVariableEnum.IntervalStatusName.IntValue)
            {
                DoesIncludeStatusInformation = true;
                DoesIncludeEncounterInformation = true;
            }
            else if (!DoesIncludeEncounterInformation &&
                     (variableId == SystemVariableEnum.Delta.IntValue ||
                      variableId == SystemVariableEnum.EncounterVariablesCompletionStatusId.IntValue ||
                      variableId == SystemVariableEnum.EncounterVariablesCompletionStatusName.IntValue ||
                      variableId == SystemVariableEnum.EncounterRewardPoints.IntValue ||
                      variableId == SystemVariableEnum.EncounterDate.IntValue ||
                      variableId == SystemVariableEnum.EncounterExpectedDate.IntValue))
            {
                DoesIncludeEncounterInformation = true;
            }
        }

        /// <summary>
        /// A non-fixed interval makes the export raw and forces collapsing off in the stored
        /// options, in line with the factory choosing the non-collapsed class in that case.
        /// </summary>
        private void SetIsRawExport(ExportMetaDataInitializationData initializationData)
        {
            var hasNonFixedInterval = initializationData.HasNonFixedInterval;
            IsRawExport = hasNonFixedInterval;
            if (hasNonFixedInterval)
            {
                _options.CollapseIntervals = false;
            }
        }

        /// <summary>
        /// Builds a new attribute object on each call from the column at that position.
        /// </summary>
        public SpssColumnAttributesValue GetColumnDataAttributes(int columnNumber)
        {
            return CreateDynamicDataColumnAttribute(columnNumber);
        }

        private SpssColumnAttributesValue CreateDynamicDataColumnAttribute(int columnNumber)
        {
            return new SpssColumnAttributesValue(GetColumnDefinition(columnNumber));
        }

        /// <summary>
        /// Normal columns match missing-value rows by the underlying VariableId, other types by
        /// DataSetOutputVariableId; for EntityId 42 the first filter starts "VariableId=42 AND
        /// OutputVariableTypeId=" followed by the Normal code. Reading the table here triggers its
        /// lazy load.
        /// </summary>
        public DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueRow[] GetMissingValueElements(ExportColumnDefinition columnDefinition)
        {

            if (columnDefinition.OutputVariableType == OutputVariableType.Normal)
            {
                var filter = "VariableId=" + columnDefinition.EntityId + " AND OutputVariableTypeId=" +
                             (int)OutputVariableType.Normal + " AND IsMissingValue= 1";
                var result = (DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueRow[])PickListElementsAndMissingValues.Select(filter);
                return result;
            }
            else
            {
                var filter = "DataSetOutputVariableId=" + columnDefinition.DataSetOutputVariableId +
                             " AND OutputVariableTypeId <> " + (int)OutputVariableType.Normal + " AND IsMissingValue= 1";
                var result = (DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueRow[])PickListElementsAndMissingValues.Select(filter);
                return result;
            }
        }

        /// <summary>
        /// Goes through GetColumnNumber, so it throws on the collapsed subclass; checkbox columns
        /// get the shared No/Yes rows, and other columns may get null from
        /// GetPickListViewForColumn.
        /// </summary>
        public DataRowView[] GetPickListViewForCategoricalAndCheckboxVariables(int outputVariableId)
        {
            var columnNumber = GetColumnNumber(outputVariableId);
            var columnDefinition = GetColumnDefinition(columnNumber);
            if (columnDefinition.VariableType != VariableType.Checkbox)
            {
                return GetPickListViewForColumn(columnDefinition);
            }
            return PickListViewForCheckboxVariables;
        }

        /// <summary>
        /// Looks up a Recoded or calculated-with-pick-list output by id and value in the two-key
        /// view and returns the first row's DisplayName, or an empty string when none matches.
        /// </summary>
        public string GetPicklistNameForOutputVariableAndValue(int outputVariableId, double value)
        {
            var rows = PickListViewByDataSetOutputVariableIdAndValue.FindRows(new object[] { outputVariableId, value });
            if (rows.Length == 0)
            {
                return string.Empty;
            }
            return rows[0].Row["DisplayName"].ToString();
        }

        /// <summary>
        /// Same lookup over Normal rows keyed by variable id, which includes the system-variable
        /// rows appended during loading.
        /// </summary>
        public string GetPicklistNameForVariableAndValue(int variableId, double value)
        {
            var rows = PickListViewByVariableIdAndValue.FindRows(new object[] { variableId, value });
            if (rows.Length == 0)
            {
                return string.Empty;
            }
            return rows[0].Row["DisplayName"].ToString();
        }

        /// <summary>
        /// False when no row matches; otherwise the first matching row's IsMissingValue decides.
        /// </summary>
        public bool IsCategoricalVariableAMissingValue(int variableId, double value)
        {
            var rows = PickListViewByVariableIdAndValue.FindRows(new object[] { variableId, value });
            if (rows.Length == 0)
            {
                return false;
            }
            return (bool)rows[0].Row["IsMissingValue"];
        }

        /// <summary>
        /// Scans every Normal row of the variable and treats the missing-value bounds as inclusive:
        /// with MissingValueBegin 97 and MissingValueEnd 99, the values 97, 98.5 and 99 count as
        /// missing and 100 does not.
        /// </summary>
        public bool IsNumericVariableAMissingValue(int variableId, double value)
        {
            var rows = PickListViewByVariableId.FindRows(variableId);
            foreach (var missingValueRow in rows)
            {
                var first = (double)missingValueRow["MissingValueBegin"];
                var second = (double)missingValueRow["MissingValueEnd"];
                if (value >= first && value <= second)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Replacing the table before first use means the lazy loader never runs, so no interval,
        /// site or status rows are appended; views already built keep reading the previous table.
        /// </summary>
        public void SetPickListsAndMissingValuesForTest(DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueDataTable dataTable)
        {
            _pickListElementsAndMissingValues = dataTable;
        }

        /// <summary>
        /// Normal columns get rows only when categorical, keyed by variable id; Recoded and
        /// calculated-with-pick-list columns are keyed by output variable id; every other case
        /// returns null.
        /// </summary>
        public DataRowView[] GetPickListViewForColumn(ExportColumnDefinition columnDefinition)
        {
            if (columnDefinition.OutputVariableType == OutputVariableType.Normal)
            {
                if (columnDefinition.VariableType.IsCategorical())
                {
                    return PickListViewByVariableId.FindRows(columnDefinition.EntityId);
                }
            }
            else if (columnDefinition.OutputVariableType == OutputVariableType.Recoded ||
                   columnDefinition.OutputVariableType == OutputVariableType.CalculatedVariableWithPickList)
            {
                return PickListViewByDataSetOutputVariableId.FindRows(columnDefinition.DataSetOutputVariableId);
            }
            return null;
        }

        /// <summary>
        /// Unlike GetPickListViewForColumn, this also returns rows for Normal Numeric columns, the
        /// same rows IsNumericVariableAMissingValue scans for ranges.
        /// </summary>
        public DataRowView[] GetPickListAndMissingValuesViewForColumn(ExportColumnDefinition columnDefinition)
        {
            if (columnDefinition.OutputVariableType == OutputVariableType.Normal)
            {
                if (columnDefinition.VariableType.IsCategorical() || columnDefinition.VariableType == VariableType.Numeric)
                {
                    return PickListViewByVariableId.FindRows(columnDefinition.EntityId);
                }
            }
            else if (columnDefinition.OutputVariableType == OutputVariableType.Recoded ||
                   columnDefinition.OutputVariableType == OutputVariableType.CalculatedVariableWithPickList)
            {
                return PickListViewByDataSetOutputVariableId.FindRows(columnDefinition.DataSetOutputVariableId);
            }
            return null;
        }

        /// <summary>
        /// Each status dictionary is read from the matching system variable's pick list on first
        /// use and kept for the life of the instance.
        /// </summary>
        private IDictionary<int, string> SubjectIntervalStatuses
        {
            get
            {
                if (_subjectIntervalStatuses == null)
                {
                    var variable = SystemVariableManager.GetVariable(SystemVariableEnum.IntervalStatusId.IntValue);
                    _subjectIntervalStatuses = CreateDictionaryFromVariablePicklists(variable);
                }
                return _subjectIntervalStatuses;
            }
        }

        private IDictionary<int, string> DataCompletionStatuses
        {
            get
            {
                if (_dataCompletionStatuses == null)
                {
                    var variable = SystemVariableManager.GetVariable(SystemVariableEnum.EncounterVariablesCompletionStatusId.IntValue);
                    _dataCompletionStatuses = CreateDictionaryFromVariablePicklists(variable);
                }
                return _dataCompletionStatuses;
            }
        }

        private IDictionary<int, string> EnrollmentStatuses
        {
            get
            {
                if (_enrollmentStatuses == null)
                {
                    var variable = SystemVariableManager.GetVariable(SystemVariableEnum.EnrollmentStatusId.IntValue);
                    _enrollmentStatuses = CreateDictionaryFromVariablePicklists(variable);
                }
                return _enrollmentStatuses;
            }
        }

        /// <summary>
        /// Keys are the element values cast to int; two elements whose values cast to the same int
        /// make Add throw.
        /// </summary>
        private static IDictionary<int, string> CreateDictionaryFromVariablePicklists(Variable variable)
        {
            var statuses = new Dictionary<int, string>();
            foreach (IPickListElement pickListElement in variable.PickListElements)
            {
                statuses.Add((int)pickListElement.PickListElementValue, pickListElement.DisplayName);
            }
            return statuses;
        }

        /// <summary>
        /// On first read, loads the data set's pick-list and missing-value rows, then appends
        /// Normal rows for system variables: one per exported interval and one per site, with
        /// display order 1, 2, 3 by list position and the interval or site id as value, and one per
        /// enrollment status with its value as both order and value.
        /// </summary>
        private DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueDataTable PickListElementsAndMissingValues
        {
            get
            {
                if (_pickListElementsAndMissingValues == null)
                {
                    _pickListElementsAndMissingValues = VariableManager.GetPickListElementsAndMissingValuesForDataSet(DataSetId);

                    for (var i = 0; i < IntervalsToExecuteFor.Count; i++)
                    {
                        AddPickListElement(SystemVariableEnum.Interval.IntValue, IntervalsToExecuteFor[i].IntervalName, i + 1,
                            IntervalsToExecuteFor[i].IntervalId);
                    }

                    for (var i = 0; i < SiteList.Count; i++)
                    {
                        Site site = SiteList[i];
                        // Site rows additionally get SiteId set on the row after it has been added
                        // to the table.
                        var element = AddPickListElement(SystemVariableEnum.Site.IntValue, site.SiteName, i + 1,
                            site.SiteId);
                        element.SiteId = site.SiteId;
                    }

                    foreach (var kvp in EnrollmentStatuses)
                    {
                        AddPickListElement(SystemVariableEnum.EnrollmentStatusId.IntValue, kvp.Value, kvp.Key, kvp.Key);
                    }

                    // Each completion status is added under both completion-status variable ids;
                    // counter reaches 3 on the third pass and the loop stops, so at most three
                    // statuses are added.
                    var counter = 0;
                    foreach (var kvp in DataCompletionStatuses)
                    {
                        // These are two naming conventions we have for the same fields.
                        AddPickListElement(SystemVariableEnum.EncounterVariablesCompletionStatusId.IntValue, kvp.Value, kvp.Key, kvp.Key);
                        AddPickListElement(SystemVariableEnum.ProjectVariablesCompletionStatusId.IntValue, kvp.Value, kvp.Key, kvp.Key);

                        counter++;
                        if (counter > 2)
                        {
                            break;  // The completion states and created picklists are repeated N times in order for the reports to work. We only need one set of picklists.
                        }
                    }

                    // Read only at first load; by then Initialize has already set the flag during
                    // construction.
                    if (DoesIncludeStatusInformation)
                    {
                        foreach (var kvp in SubjectIntervalStatuses)
                        {
                            AddPickListElement(SystemVariableEnum.IntervalStatusId.IntValue, kvp.Value, kvp.Key, kvp.Key);
                        }
                    }
                }
                return _pickListElementsAndMissingValues;
            }
        }

        /// <summary>
        /// DataSetOutputVariableId is -1 and the type Normal, so these rows appear only in the
        /// variable-id views and never count as missing values; the row is returned so callers can
        /// set more fields.
        /// </summary>
        private DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueRow AddPickListElement(int variableId, string displayName, int displayOrder, int value)
        {
            var row = _pickListElementsAndMissingValues.NewPickListAndMissingValueRow();
            row.DataSetOutputVariableId = NullIntervalId;
            row.OutputVariableTypeId = (int)OutputVariableType.Normal;
            row.VariableId = variableId;
            row.VariablePickListElementValue = value;
            row.DisplayName = displayName;
            row.DisplayOrder = displayOrder;
            row.IsMissingValue = false;
            _pickListElementsAndMissingValues.AddPickListAndMissingValueRow(row);
            return row;
        }

        /// <summary>
        /// Restricted to Recoded and calculated-with-pick-list rows and sorted by output variable
        /// id for FindRows.
        /// </summary>
        private DataView PickListViewByDataSetOutputVariableId
        {
            get
            {
                if (_pickListViewByDataSetOutputVariableId == null)
                {
                    var dataTable = PickListElementsAndMissingValues;
                    string filter = "OutputVariableTypeId IN (" + (int)OutputVariableType.Recoded + "," +
                                    (int)OutputVariableType.CalculatedVariableWithPickList + ")";
                    _pickListViewByDataSetOutputVariableId =
                        new DataView(dataTable, filter, "DataSetOutputVariableId", DataViewRowState.CurrentRows);
                }
                return _pickListViewByDataSetOutputVariableId;
            }
        }

        /// <summary>
        /// Two-column sort, so FindRows keys are output variable id then element value.
        /// </summary>
        private DataView PickListViewByDataSetOutputVariableIdAndValue
        {
            get
            {
                if (_pickListViewByDataSetOutputVariableIdAndValue == null)
                {
                    var dataTable = PickListElementsAndMissingValues;
                    string filter = "OutputVariableTypeId IN (" + (int)OutputVariableType.Recoded + "," +
                                    (int)OutputVariableType.CalculatedVariableWithPickList + ")";
                    _pickListViewByDataSetOutputVariableIdAndValue = new DataView(dataTable, filter,
                        "DataSetOutputVariableId,VariablePickListElementValue", DataViewRowState.CurrentRows);
                }
                return _pickListViewByDataSetOutputVariableIdAndValue;
            }
        }

        /// <summary>
        /// Normal rows only, sorted by VariableId, so a variable's pick-list rows and missing-range
        /// rows come back together.
        /// </summary>
        private DataView PickListViewByVariableId
        {
            get
            {
                if (_pickListViewByVariableId == null)
                {
                    var dataTable = PickListElementsAndMissingValues;
                    var filter = "OutputVariableTypeId=" + (int)OutputVariableType.Normal;
                    _pickListViewByVariableId = new DataView(dataTable, filter, "VariableId", DataViewRowState.CurrentRows);
                }
                return _pickListViewByVariableId;
            }
        }

        /// <summary>
        /// Normal rows keyed by VariableId then element value.
        /// </summary>
        private DataView PickListViewByVariableIdAndValue
        {
            get
            {
                if (_pickListViewByVariableIdAndValue == null)
                {
                    var dataTable = PickListElementsAndMissingValues;
                    var filter = "OutputVariableTypeId=" + (int)OutputVariableType.Normal;
                    _pickListViewByVariableIdAndValue = new DataView(dataTable, filter, "VariableId,VariablePickListElementValue", DataViewRowState.CurrentRows);
                }
                return _pickListViewByVariableIdAndValue;
            }
        }

        /// <summary>
        /// Filled by the subclass hooks during construction, then sorted; an index into this list
        /// is a column number.
        /// </summary>
        public List<ExportColumnDefinition> Columns { get; } = new List<ExportColumnDefinition>(64);
        /// <summary>
        /// Disposes each calculated variable; the pick-list table and its views are not released
        /// here.
        /// </summary>
        public void Dispose()
        {
            foreach (CalculatedVariable calculatedVariable in _calculatedVariables.Values)
            {
                calculatedVariable.Dispose();
            }
        }
    }
}
