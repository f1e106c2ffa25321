/*
 * Filters a cross-tab's subjects with a user filter string. The text is parsed lazily into
 * ParsedSubjectFilter, whose aliases are resolved against export metadata into FilterVariable
 * objects; by-interval columns get one object per interval. FilterSubjects loads subject values
 * into those variables once, then passes the parsed filter, subject ids and variables to
 * SubjectFilterEngine. Validate checks the filter against the same variables without loading data.
 * The parsed filter, the variables, the loaded-data flag and the engine are cached, and Reset
 * discards them all when Filter changes.
 */
using System.Collections.Generic;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.Workspaces.Filtering
{
	/// <summary>
	/// A DDD entity that enables the user of subjects data by filtering the
	/// subjects returned.
	/// </summary>
	public sealed class SubjectFilter
	{
		private string _filter;
		private IList<FilterVariable> _filterVariables;
		private bool _filterVariablesHaveData;
		private ParsedSubjectFilter _parsedSubjectFilter;
		private SubjectFilterEngine _filteringEngine;

		/// <summary>
		/// Get or sets the filter.
		/// When set, the object is reset to handle the filtering of variables again.
		/// </summary>
		public string Filter
		{
			get { return _filter; }
			set
			{
				// The comparison ignores case, so changing only letter case (for example "age > 5"
				// to "AGE > 5") keeps both the old text and the caches.
				if (StringUtils.IsEqualIgnoreCase(_filter, value)) return;

				_filter = value;
				Reset();
			}
		}

		private ParsedSubjectFilter ParsedSubjectFilter
		{
			get
			{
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
				if (_filteringEngine != null) return _filteringEngine;

				_filteringEngine = new SubjectFilterEngine();
				return _filteringEngine;
			}
		}

		public SubjectFilter(string filter)
		{
			_filter = filter;
		}

		public IList<int> FilterSubjects(DataSetCrossTabData crossTab)
		{
			PopulateFilterVariablesWithData(crossTab);

			// Values are loaded only on the first call, so a later call with a different crossTab
			// still filters with the first one's values.
			IList<int> subjectIds = SubjectFilterEngine.FilterSubjects(ParsedSubjectFilter.ParsedFilter,
															crossTab.SubjectIdList,
															_filterVariables);

			return subjectIds;
		}

		public string Validate(DataSetExportMetaData metaData)
		{
			IList<FilterVariable> filterVariables = GetFilterVariables(metaData);
			string workableFilter = ParsedSubjectFilter.ParsedFilter;

			return SubjectFilterEngine.ValidateFilter(workableFilter, filterVariables);
		}

		private IList<FilterVariable> GetFilterVariables(DataSetExportMetaData metaData)
		{
			// Once built, the cached list is returned whatever metaData is passed.
			if (_filterVariables != null) return _filterVariables;

			IList<FilterVariable> filterVariables = new List<FilterVariable>(ParsedSubjectFilter.Aliases.Keys.Count);

			foreach (string dataExportName in ParsedSubjectFilter.Aliases.Keys)
			{
				ExportColumnDefinition columnDefinition = metaData.GetColumnDefinitionByDataExportName(dataExportName);
				// An alias with no matching column throws a CymeVikException carrying an
				// "InvalidAlias" message, so Validate also throws in this case instead of
				// returning text.
				if (columnDefinition == null)
				{
					string message = string.Format("Could not find data export name '{0}' in the dataset", dataExportName);
					ValidationMessage validationMessage = new ValidationMessage("InvalidAlias", dataExportName);
					throw new CymeVikException(message, validationMessage);
				}

				int outputVariableId = columnDefinition.DataSetOutputVariableId;
				ICollection<int> intervalIds = GetIntervalIds(columnDefinition, metaData);

				foreach (int intervalId in intervalIds)
				{
					FilterVariable filterVariable = FilterVariable.GetInstance(intervalId,
																	outputVariableId,
																	 columnDefinition.DataExportName,
																	 columnDefinition.VariableType);
					filterVariables.Add(filterVariable);
				}

			}

			_filterVariables = filterVariables;
			return filterVariables;
		}

		private static ICollection<int> GetIntervalIds(ExportColumnDefinition columnDefinition, DataSetExportMetaData metaData)
		{
			if (columnDefinition.VariableGroupCategory != Common.Core.Enums.VariableGroupCategory.ByInterval)
			{
				// Columns that are not by-interval use -1 as their single interval id, the same
				// "no interval" value CalculatedVariable passes.
				var bogusIntervalId = new List<int> { -1 };
				return bogusIntervalId;
			}

			// A by-interval column gets one filter variable for each interval listed in
			// IntervalToExecuteForByIntervalId.
			return metaData.IntervalToExecuteForByIntervalId.Keys;
		}

		private void PopulateFilterVariablesWithData(DataSetCrossTabData crossTab)
		{
			// Data is loaded at most once per filter text; Reset clears this flag.
			if (_filterVariablesHaveData) return;
			_filterVariablesHaveData = true;

			IList<int> subjectIdList = crossTab.SubjectIdList;
			IList<FilterVariable> filterVariables = GetFilterVariables(crossTab.MetaData);

			foreach (FilterVariable filterVariable in filterVariables)
			{
				int outputVariableId = filterVariable.OutputVariableId;
                IList<string> values = crossTab.GetSubjectValuesForVariableAndInterval(subjectIdList, outputVariableId, filterVariable.IntervalId, true);

				filterVariable.Values = values;
			}
		}

		private void Reset()
		{
			_filterVariablesHaveData = false;
			_parsedSubjectFilter = null;
			_filterVariables = null;
			_filteringEngine = null;
		}
	}
}
