/*
 * Applies a filter expression to the subjects of a cross-tab. The expression is parsed once into a
 * DataTable filter plus the set of aliases it uses. Each alias is looked up in the export metadata
 * and expanded into one FilterVariable per interval. Those variables are then filled with
 * per-subject values from the cross-tab, and SubjectFilterEngine selects the matching subject ids.
 * The parsed filter, the variables and the engine are cached lazily and are all dropped together
 * when Filter is set to a different text.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.Workspaces.Filtering
{
    public sealed class SubjectFilter
    {
        private string _filter;
        private IList<FilterVariable> _filterVariables;
        /// <summary>
        /// Set once values have been loaded, so later FilterSubjects calls reuse the first
        /// cross-tab's values until Reset runs.
        /// </summary>
        private bool _filterVariablesHaveData;
        private ParsedSubjectFilter _parsedSubjectFilter;
        private SubjectFilterEngine _filteringEngine;

        #region Properties

        /// <summary>
        /// The filter expression to use.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
            set
            {
                // The comparison ignores case, so changing only the letter case keeps the cached
                // parse, variables and engine.
                if (StringUtils.IsEqualIgnoreCase(_filter, value))
                {
                    return;
                }

                _filter = value;

                // Every cached piece derives from the old filter text, so all of them must go.
                Reset();
            }
        }

        private ParsedSubjectFilter ParsedSubjectFilter
        {
            get
            {
                // Parsed on first use. A null or empty filter parses to an empty string with no
                // aliases.
                if (_parsedSubjectFilter == null)
                {
                    _parsedSubjectFilter = new ParsedSubjectFilter(_filter);
                }

                return _parsedSubjectFilter;
            }
        }

        private SubjectFilterEngine SubjectFilterEngine
        {
            get
            {
                if (_filteringEngine != null)
                {
                    return _filteringEngine;
                }

                _filteringEngine = new SubjectFilterEngine();
                return _filteringEngine;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Construct a new instance of the SubjectFilter with a filter string.
        /// </summary>
        /// <param name="filter">Filter String to use.</param>
        public SubjectFilter(string filter)
        {
            _filter = filter;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Values are loaded only on the first call. The engine builds row i from subject i and
        /// from value i of each variable, so each variable's Values must follow subject-list order.
        /// </summary>
        public IList<int> FilterSubjects(DataSetCrossTabData crossTab)
        {
            PopulateFilterVariablesWithData(crossTab);

            return SubjectFilterEngine.FilterSubjects(ParsedSubjectFilter.ParsedFilter,
                                                      crossTab.SubjectIdList,
                                                      _filterVariables);
        }

        /// <summary>
        /// Validation needs only column names and types, not data. Returns null when the filter is
        /// accepted and a message otherwise, but an alias missing from metaData throws instead of
        /// producing a message. The engine's table built here is reused by a later FilterSubjects.
        /// </summary>
        public string Validate(DataSetExportMetaData metaData)
        {
            var filterVariables = GetFilterVariables(metaData);

            var parsedFilter = ParsedSubjectFilter.ParsedFilter;

            return SubjectFilterEngine.ValidateFilter(parsedFilter, filterVariables);
        }

        #endregion

        #region Private and Protected Methods

        /// <summary>
        /// Builds one FilterVariable per alias and interval, in alias enumeration order, and caches
        /// the list. Later calls return the cache even when given different metadata.
        /// </summary>
        private IList<FilterVariable> GetFilterVariables(DataSetExportMetaData metaData)
        {
            if (_filterVariables != null)
            {
                return _filterVariables;
            }

            IList<FilterVariable> filterVariables = new List<FilterVariable>(ParsedSubjectFilter.Aliases.Count);
            foreach (string dataExportName in ParsedSubjectFilter.Aliases.Keys)
            {
                var columnDefinition = metaData.GetColumnDefinitionByDataExportName(dataExportName);
                // An alias with no matching export column throws a CymeVikException carrying an
                // invalid-code error and an InvalidAlias validation message.
                if (columnDefinition == null)
                {
                    var progMessage = "Could not find data export name '" + dataExportName +
                                      "' in the dataset";
                    var error = ErrorDefinition.Expression.InvalidCodeOrInactiveVariable.ToError(
                        dataExportName);
                    var validationMessage =
                        new ValidationMessage("InvalidAlias", dataExportName);
                    throw new CymeVikException(progMessage, error, validationMessage);
                }

                var dataSetOutputVariableId = columnDefinition.DataSetOutputVariableId;

                // Interval variables fan out, e.g. an export name with intervals 1 and 2 becomes
                // columns Name.1 and Name.2. Other variables get the single interval -1.
                var intervalIds = GetIntervalIds(columnDefinition, metaData);
                foreach (var intervalId in intervalIds)
                {
                    var value = FilterVariable.GetInstance(intervalId,
                                                           dataSetOutputVariableId,
                                                           columnDefinition.DataExportName,
                                                           columnDefinition.VariableType);

                    filterVariables.Add(value);
                }
            }

            _filterVariables = filterVariables;
            return filterVariables;
        }

        private static ICollection<int> GetIntervalIds(ExportColumnDefinition columnDefinition,
                                                     DataSetExportMetaData metaData)
        {
            var variableCategory = columnDefinition.VariableGroupCategory;
            if (variableCategory != VariableGroupCategory.Interval)
            {
                // -1 is the no-interval marker that TableColumnName turns into a bare column name.
                return new List<int> { -1 };
            }

            // Every interval the export runs for, taken from the keys of the metadata's interval
            // map.
            return metaData.IntervalToExecuteForByIntervalId.Keys;
        }

        private void PopulateFilterVariablesWithData(DataSetCrossTabData crossTab)
        {
            // Loading runs once per filter text. The flag is set before loading begins.
            if (_filterVariablesHaveData)
            {
                return;
            }

            _filterVariablesHaveData = true;

            var subjectIdList = crossTab.SubjectIdList;
            var filterVariables = GetFilterVariables(crossTab.MetaData);

            foreach (var filterVariable in filterVariables)
            {
                var outputVariableId = filterVariable.OutputVariableId;
                // The column definition is looked up again by output variable id, because
                // FilterVariable keeps only the id.
                var columnDefinition = crossTab.MetaData.GetColumnDefinitionByOutputVariableId(outputVariableId);
                var values = crossTab.GetSubjectValuesForVariableAndInterval(subjectIdList,
                                                                             columnDefinition,
                                                                             filterVariable.IntervalId,
                                                                             true);
                filterVariable.Values = values;
            }
        }

        /// <summary>
        /// Dropping the engine also drops its cached DataTable and rows, which were built from the
        /// old variables.
        /// </summary>
        private void Reset()
        {
            _filterVariablesHaveData = false;
            _parsedSubjectFilter = null;
            _filterVariables = null;
            _filteringEngine = null;
        }

        #endregion
    }
}
