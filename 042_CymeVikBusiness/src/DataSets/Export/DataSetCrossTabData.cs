/*
 * Builds the cell values of a data set export one subject at a time, and picks which concrete row
 * producer to use. Create chooses the raw, collapsed or non-collapsed variant from the export
 * metadata; each variant supplies its own row logic and uses the shared helpers here. A cell value
 * comes from GetAttributeValueForSubjectAndInterval. System variables are computed from subject
 * information, interval records and the export metadata. Other variables are looked up in
 * SubjectData, then optionally blanked as missing values and mapped to pick-list text. Encounter
 * and status results are cached for the current subject only, so work that finishes one subject's
 * cells before moving to the next avoids recomputing them.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using CymeVik.Business.Randomizers;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Core;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.DataSets.Export
{
	/// <summary>
	/// SubjectIdList, SubjectInformationDictionary, SubjectData and SubjectIntervalData are read
	/// directly by the helpers below, so they need to be filled before any value is requested.
	/// </summary>
	public abstract class DataSetCrossTabData
	{
		#region Static methods

		/// <summary>
		/// A raw export takes precedence, and in that case the collapsed-interval option is not
		/// consulted at all; otherwise AreIntervalsCollapsed selects between the collapsed and
		/// non-collapsed layouts.
		/// </summary>
		public static DataSetCrossTabData Create(int dataSetId, ProjectsNS.ProjectValue projectRoles, DataSetExportMetaData metaData)
		{
			if (metaData.IsRawExport)
			{
                return new RawEncounterDataSetCrossTabData(dataSetId, projectRoles, metaData);
			}

			if (metaData.ExportOptions.AreIntervalsCollapsed)
			{
				return new CollapsedDataSetCrossTabData(dataSetId, projectRoles, metaData);
			}

			return new NonCollapsedDataSetCrossTabData(dataSetId, projectRoles, metaData);
		}

		#endregion


		#region Fields

		private readonly int _dataSetId;
		private readonly DataSetExportMetaData _metaData;
		private readonly ProjectsNS.ProjectValue _projectRoles;
		private readonly ProjectValue2 _projectValue;
		/// <summary>
		/// Starts out pointing at GetAttributeValueForSubjectAndInterval; it is protected and not
		/// readonly, so subclasses can call it or swap in another provider.
		/// </summary>
		protected CrossTabValueProviderDelegate CalculatedVariableDataProvider;

		/// <summary>
		/// -1 means no subject has been taken yet; IncrementSubjectDuringProcessing advances the
		/// index before reading, so its first call reads position 0.
		/// </summary>
		protected int SubjectIdListIndex = -1;
		/// <summary>
		/// int.MinValue marks that no subject is current yet.
		/// </summary>
		protected int CurrentSubjectId = int.MinValue;

		/// <summary>
		/// Resolved once per instance and returned in place of the treatment code or name when the
		/// user may not see them.
		/// </summary>
		private readonly string _notAuthorizedText = ApplicationContext.ResourceProvider.GetText(ResourceType.TEXT, "NotAuthorized");
		/// <summary>
		/// Per-site record of whether the user holds the view-treatment role at that site, filled
		/// lazily by HasViewTreatmentCode.
		/// </summary>
		private readonly IDictionary<int, bool> _randomizationSiteAccess = new Dictionary<int, bool>();

		/// <summary>
		/// Keyed by interval id only. This works because ResetIntervalCachesIfNeeded clears both
		/// encounter caches whenever the subject changes, so their entries always belong to
		/// _encounterLastSubjectId.
		/// </summary>
		private readonly IDictionary<int, SubjectIntervalDataValue> _subjectIntervalDataValueCache = new Dictionary<int, SubjectIntervalDataValue>();
		private readonly IDictionary<int, DateTime?> _subjectEncounterExpectedDateCache = new Dictionary<int, DateTime?>();
		/// <summary>
		/// Subject that the two encounter caches currently describe; int.MinValue forces a reset on
		/// the first lookup.
		/// </summary>
		private int _encounterLastSubjectId = int.MinValue;

        /// <summary>
        /// Single-entry cache of the last computed interval status, in both text and number form,
        /// for the subject and interval held in the two id fields below, which start at -1.
        /// </summary>
        private string _statusTextCache;
        private SqlInt32 _statusIntegerCache;
        private int _statusSubjectIdCache = -1;
        private int _statusIntervalIdCache = -1;

		#endregion


		#region Constructor

		protected DataSetCrossTabData(int dataSetId, ProjectsNS.ProjectValue projectRoles, DataSetExportMetaData metaData)
		{
			_dataSetId = dataSetId;
			_metaData = metaData;
			_projectRoles = projectRoles;
			// The project value is fetched once here, so system variables can read its export
			// flags without repeated cache lookups.
			_projectValue = ProjectCache.GetValue(projectRoles.ProjectId);
			CalculatedVariableDataProvider = GetAttributeValueForSubjectAndInterval;
		}

		#endregion


		#region Properties

		public int DataSetId
		{
			get { return _dataSetId; }
		}

		public ProjectValue2 ProjectValue
		{
			get { return _projectValue; }
		}

		public DataSetExportMetaData MetaData
		{
			get { return _metaData; }
		}

		public IDictionary<SubjectDataValue, SubjectDataValue> SubjectData { get; internal set; }
		public IDictionary<SubjectIntervalDataValue, SubjectIntervalDataValue> SubjectIntervalData { get; internal set; }

        /// <summary>
        /// SubjectIdList gives the order in which subjects are processed;
        /// SubjectInformationDictionary gives the per-subject details that most system variables
        /// read.
        /// </summary>
        public IDictionary<int, SubjectInformationValue> SubjectInformationDictionary { get; set; }
        public IList<int> SubjectIdList { get; set; }

		#endregion


		#region Common public methods

        public abstract bool HasAnotherRow();
        public abstract string GetNextValue();

        /// <summary>
        /// These query methods are optional for subclasses; the base versions throw, so call them
        /// only on a variant that overrides them.
        /// </summary>
        public virtual DateTime? GetEncounterDateForSubject(int subjectId, int intervalId)
        {
            throw new Exception("Method not implemented");
        }

        public virtual IList<DateTime?> GetEncounterDatesForAllSubjects(IList<int> subjects, int intervalId)
        {
            throw new Exception("Method not implemented");
        }

        public virtual IList<string> GetSubjectValuesForVariableAndInterval(IList<int> subjects, int outputVariableId, int intervalId, bool includeNullValues)
        {
            throw new Exception("Method not implemented");
        }

        public virtual IList<string> GetSubjectValuesForVariableAcrossIntervals(IList<int> subjects, int outputVariableId, bool includeNullValues)
        {
            throw new Exception("Method not implemented");
        }

        public virtual string GetSubjectValueForVariableAndInterval(int subject, int outputVariableId, int intervalId)
        {
            throw new Exception("Method not implemented");
        }

		#endregion


		#region Common private/protected methods

        /// <summary>
        /// The index is advanced before the list is read, so callers must stop before it would
        /// reach SubjectIdList.Count.
        /// </summary>
        protected void IncrementSubjectDuringProcessing()
        {
            SubjectIdListIndex++;
            CurrentSubjectId = SubjectIdList[SubjectIdListIndex];
        }

        protected SubjectInformationValue GetSubjectInformationValue(int subjectId)
        {
            SubjectInformationValue subject;
            // The TryGetValue result is ignored, so an unknown id yields the default value of
            // SubjectInformationValue.
            SubjectInformationDictionary.TryGetValue(subjectId, out subject);
            return subject;
        }

        /// <summary>
        /// Main cell provider. For example, a variable in a non-INTERVAL group that is requested
        /// for interval 5 is looked up under interval -1, which is its subject-level row; only
        /// INTERVAL-category groups keep the given interval. System variables are computed rather
        /// than looked up, and they skip the missing-value step.
        /// </summary>
        protected string GetAttributeValueForSubjectAndInterval(int subjectId, int entityId, DataSetExportableEntityType entityType, VariableType variableType, int intervalId, VariableGroupCategory category, bool includeMissingValues)
        {
            int intervalIdToUse = (category == VariableGroupCategory.INTERVAL) ? intervalId : -1;

            if (entityType == DataSetExportableEntityType.SYSTEM_VARIABLE)
            {
                return GetSystemVariableValue(subjectId, entityId, intervalIdToUse);
            }

            SubjectDataValue dummyRow;
            // The lookup result is not checked; GetValueFromSubjectData treats a row whose
            // SubjectId is 0 as absent and returns empty text or 0.
            SubjectData.TryGetValue(new SubjectDataValue(subjectId, entityId, entityType, intervalIdToUse), out dummyRow);

            string variableValue = GetValueFromSubjectData(dummyRow, intervalIdToUse, variableType, entityType);

            // When missing values are excluded, a numeric variable whose value is a declared
            // missing code becomes empty; other entity types pass through unchanged.
            if (!includeMissingValues)
            {
                variableValue = NullOutValueIfMissingValue(entityId, entityType, variableType, variableValue);
            }

            return variableValue;
        }

        protected string TransformVariableValueToPickListName(ExportColumnDefinition columnDefinition, string variableValue)
        {
            // Applies only when the option to show category text is on, and empty values are
            // returned untouched so that no parse is attempted on them.
            if (string.IsNullOrEmpty(variableValue) || !_metaData.ExportOptions.ShowTextForCategoricalVariables)
            {
                return variableValue;
            }

            // Plain variables map through their own pick list or yes/no text, while recoded and
            // calculated output variables map through the output variable's pick list; other
            // output types keep the raw value.
            switch (columnDefinition.OutputVariableType)
            {
                case OutputVariableType.NONE:
                    if (columnDefinition.EntityType == DataSetExportableEntityType.NUMERIC_VARIABLE ||
                        columnDefinition.EntityType == DataSetExportableEntityType.SYSTEM_VARIABLE)
                    {
                        if (columnDefinition.VariableType.IsCategorical())
                        {
                            variableValue = GetPickListNameFromValue(columnDefinition.EntityId.Value, variableValue);
                        }
                        else if (columnDefinition.VariableType == VariableType.CHECKBOX)
                        {
                            // Checkbox values must be whole numbers because int.Parse is used: 1
                            // becomes YesText, 0 becomes NoText, and any other integer such as 2
                            // is kept as it is.
                            int value = int.Parse(variableValue);
                            variableValue = (value == 1) ? _metaData.YesText : ((value == 0) ? _metaData.NoText : variableValue);
                        }
                    }
                    else if (columnDefinition.EntityType == DataSetExportableEntityType.PROCESS_LEVEL_VARIABLE ||
                             columnDefinition.EntityType == DataSetExportableEntityType.PROTOCOL_VARIABLE)
                    {
                        if (columnDefinition.VariableGroupCategory == VariableGroupCategory.CHECKLIST)
                        {
                            // Checklist values are parsed as float, so 1.0 also becomes YesText;
                            // values other than 1 and 0 stay unchanged.
                            float value = float.Parse(variableValue);
                            variableValue = (value == 1) ? _metaData.YesText : ((value == 0) ? _metaData.NoText : variableValue);
                        }
                    }
                    break;

                case OutputVariableType.RECODE:
                case OutputVariableType.CALC:
                    variableValue = GetRecodedOrCalculatedPickListNameFromValue(columnDefinition.DataSetOutputVariableId, variableValue);
                    break;
            }

            return variableValue;
        }

        protected string NullOutValueIfMissingValue(int entityId, DataSetExportableEntityType entityType, VariableType variableType, string variableValue)
        {
            // Only NUMERIC_VARIABLE entities can be blanked; every other entity type keeps its
            // value even if it matches a missing code.
            if (entityType != DataSetExportableEntityType.NUMERIC_VARIABLE)
            {
                return variableValue;
            }

            if (StringUtils.IsEmpty(variableValue))
            {
                return string.Empty;
            }

            if (variableType.IsCategorical())
            {
                // Categorical values are parsed with the default decimal number style, which
                // accepts no exponent, before checking the metadata's categorical missing codes.
                var variableValueDec = decimal.Parse(variableValue);

                if (_metaData.IsCategoricalVariableAMissingValue(entityId, variableValueDec))
                {
                    return string.Empty;
                }
            }

            if (variableType == VariableType.NUMERIC)
            {
                // Numeric values are parsed with NumberStyles.Float, so text such as 1.5E2 is read
                // as 150 before it is compared against the numeric missing values.
                var variableValueDec = decimal.Parse(variableValue, System.Globalization.NumberStyles.Float);

                if (_metaData.IsNumericVariableAMissingValue(entityId, variableValueDec))
                {
                    return string.Empty;
                }
            }

            return variableValue;
        }

        /// <summary>
        /// Turns a looked-up row into cell text: dates are stored in a culture-neutral form and
        /// converted to the current culture here, and all other types are returned as stored.
        /// </summary>
        protected static string GetValueFromSubjectData(SubjectDataValue subjectData, int intervalId, VariableType variableType, DataSetExportableEntityType entityType)
        {
            if (subjectData.SubjectId == 0)
            {
                // no record for subject or interval or not an interval variable or the output variable is categorical and no variable value for the combination
                if (intervalId == -1)
                {
                    // wasn't an interval variable, so return null out or zero
                    if (entityType == DataSetExportableEntityType.PROCESS_LEVEL_VARIABLE || entityType == DataSetExportableEntityType.PROTOCOL_VARIABLE)
                    {
                        // Applies only when no interval is involved; inside an interval, an absent
                        // process-level or protocol value gives empty text instead.
                        return "0";
                    }
                }

                return string.Empty;
            }

            if (variableType == VariableType.DATE)
            {
                return DateUtils.ConvertNeutralDateToCurrentCulture(subjectData.VariableValue);
            }

            return subjectData.VariableValue;
        }

        /// <summary>
        /// Raw-export variant with no interval id, so a missing process-level or protocol variable
        /// always yields 0, whatever the interval.
        /// </summary>
        protected static string GetValueFromSubjectData(RawSubjectDataValue subjectData, VariableType variableType, DataSetExportableEntityType entityType)
        {
            if (subjectData.SubjectId == 0)
            {
                // no record for subject or interval or not an interval variable or the output variable is categorical and no variable value for the combination
                if (entityType == DataSetExportableEntityType.PROCESS_LEVEL_VARIABLE || entityType == DataSetExportableEntityType.PROTOCOL_VARIABLE)
                {
                    return "0";
                }

                return string.Empty;
            }

            if (variableType == VariableType.DATE)
            {
                return DateUtils.ConvertNeutralDateToCurrentCulture(subjectData.VariableValue);
            }

            return subjectData.VariableValue;
        }

        /// <summary>
        /// Maps a system variable id to its value by testing each known variable in turn; an id
        /// that matches none of them returns empty text. Interval-based variables use -1 to mean no
        /// interval.
        /// </summary>
        protected string GetSystemVariableValue(int subjectId, int variableId, int intervalId)
        {
            SystemVariableEnum variable = SystemVariableEnum.GetByInt(variableId);

            // Reference id, name parts and the project-specific id return empty text, not the
            // not-authorized text, when the project disallows exporting them.
            if (variable == SystemVariableEnum.ReferenceId)
            {
                if (!_projectValue.IsReferenceIdExportAllowed)
                {
                    return string.Empty;
                }

                SubjectInformationValue subjectValue = GetSubjectInformationValue(subjectId);
                return subjectValue.ReferenceId;
            }

            if (variable == SystemVariableEnum.EncounterDate)
            {
                DateTime? encounterDate = GetEncounterOccurredDate(subjectId, intervalId);
                return FormatDateTimeValue(encounterDate);
            }

            if (variable == SystemVariableEnum.EncounterExpectedDate)
            {
                DateTime? encounterExpectedDate = GetEncounterExpectedDate(subjectId, intervalId);
                return FormatDateTimeValue(encounterExpectedDate);
            }

            if (variable == SystemVariableEnum.Delta)
            {
                return GetEncounterDelta(subjectId, intervalId);
            }

            if (variable == SystemVariableEnum.Interval)
            {
                // -1 stands for a non-interval context, which has no interval id to show.
                return intervalId == -1 ? string.Empty : intervalId.ToString();
            }

            if (variable == SystemVariableEnum.IntervalSequence)
            {
                return GetIntervalSequence(intervalId);
            }

            if (variable == SystemVariableEnum.IntervalName)
            {
                return MetaData.GetIntervalName(intervalId);
            }

            if (variable == SystemVariableEnum.IntervalStatusId)
            {
                // Status id and status name share the single-entry cache of CalculateStatus, so
                // requesting both for the same subject and interval computes the status once.
                return GetStatusAsNumber(subjectId, intervalId).ToString();
            }

            if (variable == SystemVariableEnum.IntervalStatusName)
            {
                return GetStatusAsText(subjectId, intervalId);
            }

            if (variable == SystemVariableEnum.Site)
            {
                SubjectInformationValue subject = GetSubjectInformationValue(subjectId);
                return MetaData.GetSiteId(subject.SiteId);
            }

            if (variable == SystemVariableEnum.SiteName)
            {
                SubjectInformationValue subject = GetSubjectInformationValue(subjectId);
                return MetaData.GetSiteName(subject.SiteId);
            }

            if (variable == SystemVariableEnum.ScreeningDate)
            {
                SubjectInformationValue subject = GetSubjectInformationValue(subjectId);
                return FormatDateTimeValue(subject.ScreeningDate);
            }

            if (variable == SystemVariableEnum.EnrollmentDate)
            {
                SubjectInformationValue subject = GetSubjectInformationValue(subjectId);
                return FormatDateTimeValue(subject.EnrollmentDate);
            }

            if (variable == SystemVariableEnum.LastName)
            {
                if (!_projectValue.IsSubjectNameExportAllowed)
                {
                    return string.Empty;
                }

                SubjectInformationValue subjectValue = GetSubjectInformationValue(subjectId);
                return subjectValue.LastName;
            }

            if (variable == SystemVariableEnum.MiddleInitial)
            {
                if (!_projectValue.IsSubjectNameExportAllowed)
                {
                    return string.Empty;
                }

                SubjectInformationValue subjectValue = GetSubjectInformationValue(subjectId);
                return subjectValue.MiddleInitial;
            }

            if (variable == SystemVariableEnum.FirstName)
            {
                if (!_projectValue.IsSubjectNameExportAllowed)
                {
                    return string.Empty;
                }

                SubjectInformationValue subjectValue = GetSubjectInformationValue(subjectId);
                return subjectValue.FirstName;
            }

            if (variable == SystemVariableEnum.ProjectSpecificId)
            {
                if (!_projectValue.IsProjectSpecificIdExportAllowed)
                {
                    return string.Empty;
                }

                SubjectInformationValue subjectValue = GetSubjectInformationValue(subjectId);
                return subjectValue.ProjectSpecificId;
            }

            if (variable == SystemVariableEnum.RandomizationId)
            {
                SubjectInformationValue subject = GetSubjectInformationValue(subjectId);
                return subject.SubjectTreatmentCode;
            }

            if (variable == SystemVariableEnum.TreatmentCode)
            {
                // The per-site role check runs only when the project setting does not already
                // allow showing treatment names or codes; the role answer is stored per site.
                if (!RandomizationManager.ShowTreatmentNameOrCode(_projectValue) && !AllowAccessToTreatmentNameAndCode(subjectId))
                {
                    return _notAuthorizedText;
                }

                SubjectInformationValue subjectValue = GetSubjectInformationValue(subjectId);
                return subjectValue.TreatmentCode;
            }

            if (variable == SystemVariableEnum.TreatmentDisplayName)
            {
                SubjectInformationValue subjectValue = GetSubjectInformationValue(subjectId);
                return subjectValue.TreatmentDisplayName;
            }

            if (variable == SystemVariableEnum.TreatmentName)
            {
                if (!RandomizationManager.ShowTreatmentNameOrCode(_projectValue) && !AllowAccessToTreatmentNameAndCode(subjectId))
                {
                    return _notAuthorizedText;
                }

                SubjectInformationValue subjectValue = GetSubjectInformationValue(subjectId);
                return subjectValue.TreatmentName;
            }

            return string.Empty;
        }

        /// <summary>
        /// Uses the current culture's short date pattern and drops the time of day; null gives
        /// empty text.
        /// </summary>
        protected static string FormatDateTimeValue(DateTime? value)
		{
			return (value != null) ? value.Value.ToShortDateString() : string.Empty;
		}

		#endregion


		#region Private methods

		private string GetIntervalSequence(int intervalId)
		{
			// Returns empty text for the non-interval marker -1 and for an interval id that the
			// metadata does not know.
			if (intervalId == -1)
			{
				return string.Empty;
			}

			ExportMetaDataIntervalRecord record = MetaData.GetInterval(intervalId);

			if (record == null)
			{
				return string.Empty;
			}

			return record.IntervalSequenceNumberString;
		}

        private string GetPickListNameFromValue(int variableId, string value)
        {
            // NumberStyles.Float lets stored values written with an exponent resolve to the same
            // decimal key; when no pick-list label exists for the value, the original text is
            // kept.
            decimal valueDecimal = decimal.Parse(value, System.Globalization.NumberStyles.Float);

            string output = _metaData.GetPicklistNameForVariableAndValue(variableId, valueDecimal);

            if (!string.IsNullOrEmpty(output))
            {
                return output;
            }

            return value;
        }

        /// <summary>
        /// Same fallback as GetPickListNameFromValue, but the label comes from the data set output
        /// variable instead of the source variable.
        /// </summary>
        private string GetRecodedOrCalculatedPickListNameFromValue(int dataSetOutputVariableId, string value)
        {
            decimal valueDecimal = decimal.Parse(value, System.Globalization.NumberStyles.Float);

            string output = _metaData.GetPicklistNameForOutputVariableAndValue(dataSetOutputVariableId, valueDecimal);

            if (!string.IsNullOrEmpty(output))
            {
                return output;
            }

            return value;
        }

        private bool AllowAccessToTreatmentNameAndCode(int subjectId)
        {
            // Uses the indexer rather than TryGetValue, so the subject must be present in
            // SubjectInformationDictionary.
            SubjectInformationValue subject = SubjectInformationDictionary[subjectId];
            return HasViewTreatmentCode(subject.SiteId);
        }

        /// <summary>
        /// The role check runs at most once per site for the lifetime of this instance; later calls
        /// reuse the stored answer.
        /// </summary>
        private bool HasViewTreatmentCode(int siteId)
        {
            bool canView;

            if (_randomizationSiteAccess.TryGetValue(siteId, out canView))
            {
                return canView;
            }

            canView = _projectRoles.HasRoleAndSite(UserRoleEnum.VIEW_SUBJECTS_TREATMENT, siteId);
            _randomizationSiteAccess.Add(siteId, canView);

            return canView;
        }


        #endregion


        #region Encounter things

        /// <summary>
        /// Null when the value is not interval-specific (-1) or the subject has no record for the
        /// interval; otherwise the recorded encounter date, which may itself be null.
        /// </summary>
        protected DateTime? GetEncounterOccurredDate(int subjectId, int intervalId)
        {
            ResetIntervalCachesIfNeeded(subjectId);

            var subjectInterval = GetSubjectIntervalDataValue(subjectId, intervalId);

            if (subjectInterval.IsNullObject)
            {
                return null;
            }

            DateTime? encounterDate = subjectInterval.EncounterDate;
            return encounterDate;
        }

        /// <summary>
        /// The expected date is the subject's reference baseline date plus the interval's offset.
        /// For example, an interval with SecondsFromBaseline 604800 yields the reference date plus
        /// 7 days. Results, including the null for a missing baseline, are cached per interval for
        /// the current subject.
        /// </summary>
        private DateTime? GetEncounterExpectedDate(int subjectId, int intervalId)
        {
            ResetIntervalCachesIfNeeded(subjectId);

            DateTime? encounterExpectedDate;

            if (_subjectEncounterExpectedDateCache.ContainsKey(intervalId))
			{
                encounterExpectedDate = _subjectEncounterExpectedDateCache[intervalId];
                return encounterExpectedDate;
			}

			ExportMetaDataIntervalRecord interval = MetaData.GetInterval(intervalId);

            if (interval == null)
            {
                // An unknown interval returns null without being cached, so it is looked up again
                // on the next request.
                return null;
            }

			SubjectInformationValue subject = GetSubjectInformationValue(subjectId);

            // Intervals at or after baseline need a baseline date, and intervals before it need a
            // first screening encounter date; without the required date no expected date is
            // produced.
            if (interval.SecondsFromBaseline >= 0 && subject.BaselineDate == null ||
                interval.SecondsFromBaseline < 0 && subject.FirstScreeningEncounterDate == null)
			{
                // no baseline date, so no way to calculate encounter expected date - cache the null value for future use for this subject
				_subjectEncounterExpectedDateCache.Add(intervalId, null);
                return null;
			}

            IntervalTimeRangeValue intervalTimeData = GetIntervalTimeData(interval);
            long secondsFromBaseline = intervalTimeData.SecondsFromBaseline;
			TimeSpan timeSpan = TimeSpan.FromSeconds(secondsFromBaseline);

			var result = subject.GetReferenceBaselineDate + timeSpan;

            _subjectEncounterExpectedDateCache.Add(intervalId, result);

            return result;
		}

		/// <summary>
		/// Whole days between the actual encounter and the date-only expected date. For example, an
		/// encounter at 15:00 three days after the expected date gives 3 days 15 hours, and Days
		/// returns 3. An encounter 2 days 9 hours early returns -2, because Days truncates toward
		/// zero. If either date is missing, the result is empty text.
		/// </summary>
		private string GetEncounterDelta(int subjectId, int intervalId)
		{
			ResetIntervalCachesIfNeeded(subjectId);

            DateTime? encounterOccurredDateValue = GetEncounterOccurredDate(subjectId, intervalId);
            DateTime? encounterExpectedDateValue = GetEncounterExpectedDate(subjectId, intervalId);

            if (encounterOccurredDateValue == null || encounterExpectedDateValue == null)
			{
				return string.Empty;
			}

            DateTime encounterDateConvertedToLocal = encounterOccurredDateValue.Value;
            DateTime actualExpectedDate = DateUtils.RemoveTimePortion(encounterExpectedDateValue.Value);

            var deltaTimeSpan = encounterDateConvertedToLocal - actualExpectedDate;

			return deltaTimeSpan.Days.ToString();
		}

		private SubjectIntervalDataValue GetSubjectIntervalDataValue(int subjectId, int intervalId)
		{
			// The non-interval marker -1 always yields the null object and is never cached.
			if (intervalId == -1)
			{
                return SubjectIntervalDataValue.CreateNull();
			}

			SubjectIntervalDataValue subjectInterval;

			if (_subjectIntervalDataValueCache.ContainsKey(intervalId))
			{
                subjectInterval = _subjectIntervalDataValueCache[intervalId];
                return subjectInterval;
			}

			var subjectIntervalKey = SubjectIntervalDataValue.CreateForKey(subjectId, intervalId);

			// Misses are cached as the null object too, so repeated lookups for the same interval
			// do not search SubjectIntervalData again.
			if (!SubjectIntervalData.TryGetValue(subjectIntervalKey, out subjectInterval))
			{
			    subjectInterval = SubjectIntervalDataValue.CreateNull();
			}

			_subjectIntervalDataValueCache.Add(intervalId, subjectInterval);

            return subjectInterval;
		}

		/// <summary>
		/// Must run before any read of the two encounter caches, since they are keyed only by
		/// interval; switching subjects discards everything cached for the previous one.
		/// </summary>
		private void ResetIntervalCachesIfNeeded(int subjectId)
		{
			if (subjectId != _encounterLastSubjectId)
			{
                _subjectIntervalDataValueCache.Clear();
				_subjectEncounterExpectedDateCache.Clear();
				_encounterLastSubjectId = subjectId;
			}
		}

		#endregion


		#region SubjectIntervalStatus things

        protected string GetStatusAsText(int subjectId, int intervalId)
        {
            // Recomputes only when the requested subject or interval differs from the cached pair.
            if (_statusSubjectIdCache != subjectId || _statusIntervalIdCache != intervalId)
            {
                CalculateStatus(subjectId, intervalId);
            }

            return _statusTextCache;
        }

        protected int GetStatusAsNumber(int subjectId, int intervalId)
        {
            // Reads the number from the same cache as GetStatusAsText.
            if (_statusSubjectIdCache != subjectId || _statusIntervalIdCache != intervalId)
            {
                CalculateStatus(subjectId, intervalId);
            }

            return _statusIntegerCache.Value;
        }

        /// <summary>
        /// Has three outcomes. -1 gives the non-interval status. An interval record with an
        /// encounter date gives encounter-occurred. Otherwise the status is derived from the
        /// subject's enrollment, screening, death and discontinuation details and the interval's
        /// time window. The cached ids are set first, and every branch fills both the text and the
        /// number.
        /// </summary>
        private void CalculateStatus(int subjectId, int intervalId)
        {
            _statusSubjectIdCache = subjectId;
            _statusIntervalIdCache = intervalId;

            if (intervalId == -1)
            {
                var status = SubjectIntervalStatus.NonInterval;
                _statusTextCache = ApplicationContext.ResourceProvider.GetListItemText(ResourceType.LIST_ITEM, "SubjectIntervalStatus", status.Number);
                _statusIntegerCache = new SqlInt32(status.Number);
                return;
            }

            // Reads SubjectIntervalData directly rather than through the encounter cache, so the
            // status does not depend on ResetIntervalCachesIfNeeded.
            var intervalData = SubjectIntervalDataValue.CreateForKey(subjectId, intervalId);

            SubjectIntervalDataValue subjectInterval;

            if (!SubjectIntervalData.TryGetValue(intervalData, out subjectInterval))
            {
                subjectInterval = SubjectIntervalDataValue.CreateNull();
            }

            if (!subjectInterval.IsNullObject)
            {
                if (subjectInterval.EncounterDate != null)
                {
                    var status = SubjectIntervalStatus.EncounterOccurred;
                    _statusTextCache = ApplicationContext.ResourceProvider.GetListItemText(ResourceType.LIST_ITEM, "SubjectIntervalStatus", status.Number);
                    _statusIntegerCache = new SqlInt32(status.Number);
                    return;
                }
            }

            SubjectInformationValue subject = GetSubjectInformationValue(subjectId);

            var enrollmentStatus = (EnrollmentStatus)subject.EnrollmentStatusId;
            ExportMetaDataIntervalRecord interval = MetaData.GetInterval(intervalId);

            IntervalTimeRangeValue intervalTimeData = GetIntervalTimeData(interval);
            DateTime baselineDate = subject.GetReferenceBaselineDate;
            DateTime? deathDateValue = subject.DeathDate;
            DateTime? discontinuationDateValue = subject.DiscontinuationDate;
            long? screeningStatusSetDateValue = subject.ScreeningStatusSetSecondsFromBaseline;
            // A subject with no screening status id is treated as EnrollmentStatus.NONE.
            var screeningStatus = subject.ScreeningStatusId == null ? EnrollmentStatus.NONE : (EnrollmentStatus)subject.ScreeningStatusId.Value;

            var status2 = SubjectIntervalStatusCalculator.CalculateStatusIntervalWithoutEncounter(enrollmentStatus, intervalTimeData, baselineDate, deathDateValue, discontinuationDateValue,
                screeningStatusSetDateValue, screeningStatus);

            _statusTextCache = ApplicationContext.ResourceProvider.GetListItemText(ResourceType.LIST_ITEM, "SubjectIntervalStatus", status2.Number);
            _statusIntegerCache = new SqlInt32(status2.Number);
        }

        /// <summary>
        /// Packs the interval's offset from baseline and its allowed window before and after into
        /// the value that the status calculator takes.
        /// </summary>
        private static IntervalTimeRangeValue GetIntervalTimeData(ExportMetaDataIntervalRecord interval)
        {
            return new IntervalTimeRangeValue(interval.SecondsFromBaseline, interval.MaxSecondsBeforeInterval, interval.MaxSecondsAfterInterval);
        }

		#endregion
	}
}
