/*
 * Holds the shared state and value lookups that cross-tab data set exports use to produce cell
 * text, one subject at a time. Create picks a concrete subclass from the export metadata.
 * PopulateNormal then stores the subject list and data dictionaries, and the subclasses stream
 * cells through HasAnotherRow and GetNextValue, moving to the next subject with
 * IncrementSubjectDuringProcessing. Each cell value comes from
 * GetAttributeValueForSubjectAndInterval, which sends system variables to GetSystemVariableValue
 * and looks up all other entities in SubjectData. Expected dates, interval status and site access
 * are memoized in instance fields, and the expected-date cache is cleared whenever the requested
 * subject changes, so it assumes lookups are grouped by subject.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Randomizers;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;

namespace CymeVik.Business.DataSets.Export
{
    /// <summary>
    /// Subclasses decide row order and cell order by implementing HasAnotherRow and GetNextValue;
    /// this base supplies data storage, formatting and per-subject caches.
    /// </summary>
    public abstract class DataSetCrossTabData : IDisposable
    {
        /// <summary>
        /// Read only by HasViewTreatmentCode, and scanned once for each distinct site id because
        /// the result is cached in _randomizationSiteAccess.
        /// </summary>
        private readonly IEnumerable<UserRoleAssignment> _projectRoles;

        /// <summary>
        /// Bound in the constructor to GetAttributeValueForSubjectAndInterval, so
        /// calculated-variable code reads subject values through the same key and formatting rules
        /// as ordinary columns.
        /// </summary>
        protected CrossTabValueProviderDelegate CalculatedVariableDataProvider;

        /// <summary>
        /// Resolved once per instance and returned in place of treatment code or name when the user
        /// may not see them.
        /// </summary>
        private readonly string _notAuthorizedText = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "NotAuthorized");

        /// <summary>
        /// Starts at -1 so the first IncrementSubjectDuringProcessing lands on index 0.
        /// </summary>
        protected int SubjectIdListIndex = -1;

        /// <summary>
        /// Stays int.MinValue until the first IncrementSubjectDuringProcessing call.
        /// </summary>
        public int CurrentSubjectId = int.MinValue;

        /// <summary>
        /// Maps a site id to whether a ViewSubjectsTreatment role exists for that site. It is never
        /// cleared, because the roles do not change during the instance's life.
        /// </summary>
        private readonly IDictionary<int, bool> _randomizationSiteAccess = new Dictionary<int, bool>();

        /// <summary>
        /// Keyed by interval id only, so entries are valid for a single subject;
        /// ResetIntervalCachesIfNeeded clears it when the subject changes. Null results are cached
        /// too, so a missing baseline is not looked up again.
        /// </summary>
        private readonly IDictionary<int, DateTime?> _subjectEncounterExpectedDateCache = new Dictionary<int, DateTime?>();

        /// <summary>
        /// Records which subject _subjectEncounterExpectedDateCache currently belongs to.
        /// </summary>
        private int _encounterLastSubjectId = int.MinValue;

        /// <summary>
        /// Together with the next three fields, this memoizes the last CalculateStatus result. The
        /// -1 start value makes the first status request compute.
        /// </summary>
        private int _statusSubjectIdCache = -1;

        private int _statusIntervalIdCache = -1;

        private string _statusTextCache;

        private int _statusIntegerCache;

        public int DataSetId { get; }

        public ProjectValue ProjectValue { get; }

        public DataSetExportMetaData MetaData { get; }

        /// <summary>
        /// Set by PopulateNormal. It may be shorter than the list passed in when subjects without
        /// encounters are excluded.
        /// </summary>
        public IList<int> SubjectIdList { get; protected set; }

        /// <summary>
        /// Raw stored text keyed by subject, entity, entity type and interval, where -1 marks data
        /// that is not interval specific.
        /// </summary>
        public IDictionary<SubjectDataKey, string> SubjectData { get; protected set; }

        /// <summary>
        /// Maps each value to itself, so a key built by SubjectIntervalDataValue.CreateForKey
        /// retrieves the full stored record for that subject and interval.
        /// </summary>
        public IDictionary<SubjectIntervalDataValue, SubjectIntervalDataValue> SubjectIntervalData { get; protected set; }

        public IDictionary<int, SubjectInformationValue> SubjectInformationDictionary { get; protected set; }

        public abstract bool HasAnotherRow();

        public abstract string GetNextValue();

        /// <summary>
        /// Derived types call this. The ProjectValue comes from ProjectValueCache, and the delegate
        /// defaults to this class's own attribute lookup.
        /// </summary>
        protected DataSetCrossTabData(
            int dataSetId,
            int projectId,
            IEnumerable<UserRoleAssignment> projectRoles,
            DataSetExportMetaData metaData)
        {
            DataSetId = dataSetId;
            MetaData = metaData;
            _projectRoles = projectRoles;
            ProjectValue = ProjectValueCache.GetValue(projectId);
            CalculatedVariableDataProvider = GetAttributeValueForSubjectAndInterval;

        }

        /// <summary>
        /// Raw export is checked first, so it wins even when CollapseIntervals is also set. For
        /// example, IsRawExport true with CollapseIntervals true yields
        /// RawEncounterDataSetCrossTabData.
        /// </summary>
        public static DataSetCrossTabData Create(
            int dataSetId,
            int projectId,
            IEnumerable<UserRoleAssignment> projectRoles,
            DataSetExportMetaData metaData)
        {
            if (metaData.IsRawExport)
                return new RawEncounterDataSetCrossTabData(dataSetId, projectId, projectRoles, metaData);
            if (metaData.ExportOptions.CollapseIntervals)
                return new CollapsedDataSetCrossTabData(dataSetId, projectId, projectRoles, metaData);
            return new NonCollapsedDataSetCrossTabData(dataSetId, projectId, projectRoles, metaData);
        }

        /// <summary>
        /// Must run before any row is produced, because IncrementSubjectDuringProcessing and every
        /// value lookup read the properties assigned here.
        /// </summary>
        internal virtual void PopulateNormal(
            IDictionary<SubjectDataKey, string> subjectData,
            IList<int> subjectIdList,
            IDictionary<int, SubjectInformationValue> subjectInformationDictionary,
            IDictionary<SubjectIntervalDataValue, SubjectIntervalDataValue> subjectIntervalData)
        {
            // When subjects without encounters are included, the caller's list is kept as is.
            // Otherwise a filtered copy keeps only subjects with an encounter in one of the
            // intervals being exported.
            if (MetaData.DataSet.IncludeSubjectsWithNoEncounters)
                SubjectIdList = subjectIdList;
            else
            {
                List<int> subjectsWithEncounters = GetSubjectsWithEncounters(subjectIdList, MetaData.IntervalsToExecuteFor, subjectIntervalData);
                this.SubjectIdList = subjectsWithEncounters;
            }
            this.SubjectData = subjectData;
            this.SubjectInformationDictionary = subjectInformationDictionary;
            this.SubjectIntervalData = subjectIntervalData;
        }

        public virtual DateTime? GetEncounterDateForSubject(int subjectId, int intervalId)
        {
            throw new Exception("Method not implemented");
        }

        public virtual IList<DateTime?> GetEncounterDatesForAllSubjects(IList<int> subjects, int intervalId)
        {
            throw new Exception("Method not implemented");
        }

        public virtual IList<string> GetSubjectValuesForVariableAndInterval(
            IList<int> subjects,
            ExportColumnDefinition columnDefinition,
            int intervalId,
            bool includeNullValues)
        {
            throw new Exception("Method not implemented");
        }

        public virtual string GetSubjectValueForVariableAndInterval(
            int subjectId,
            ExportColumnDefinition columnDefinition,
            int intervalId)
        {
            throw new Exception("Method not implemented");
        }

        /// <summary>
        /// Nothing here checks the bound; moving past the last entry makes the list indexer throw.
        /// </summary>
        protected void IncrementSubjectDuringProcessing()
        {
            ++this.SubjectIdListIndex;
            this.CurrentSubjectId = this.SubjectIdList[this.SubjectIdListIndex];
        }

        /// <summary>
        /// Returns null when the subject has no information record. Several system-variable
        /// branches dereference the result directly, so every exported subject needs an entry.
        /// </summary>
        protected SubjectInformationValue GetSubjectInformationValue(int subjectId)
        {
            SubjectInformationValue informationValue;
            SubjectInformationDictionary.TryGetValue(subjectId, out informationValue);
            return informationValue;
        }

        /// <summary>
        /// Builds the SubjectData key and formats the result. Only Interval-category variables use
        /// the given interval; for any other category the interval becomes -1. For example, a
        /// project-level variable asked for interval 5 is looked up with -1. A missing entry leaves
        /// variableValue null, and FormatSubjectDataValue turns that into "0" or an empty string.
        /// </summary>
        protected string GetAttributeValueForSubjectAndInterval(
            int subjectId,
            int entityId,
            DataSetExportableEntityType entityType,
            VariableType variableType,
            int intervalId,
            VariableGroupCategory category,
            bool includeMissingValues)
        {
            int dataIntervalId = category == VariableGroupCategory.Interval ? intervalId : -1;
            // System variables are derived from subject and encounter records, not stored in
            // SubjectData, so they skip the dictionary entirely.
            if (entityType == DataSetExportableEntityType.SystemVariable)
                return GetSystemVariableValue(subjectId, entityId, dataIntervalId);
            string variableValue;
            SubjectData.TryGetValue(new SubjectDataKey(subjectId, entityId, entityType, dataIntervalId), out variableValue);
            string formattedValue = FormatSubjectDataValue(variableValue, dataIntervalId, variableType, entityType);
            // When missing-value codes are not wanted, values the metadata marks as missing are
            // blanked after formatting.
            if (!includeMissingValues)
                formattedValue = NullOutValueIfMissingValue(entityId, entityType, variableType, formattedValue);
            return formattedValue;
        }

        /// <summary>
        /// Keeps subjects that have an encounter record in at least one of the given intervals, in
        /// their original order. For example, subjects [1, 2] with intervals [A, B], where only (2,
        /// B) has a record, yields [2]. An empty interval list yields an empty result.
        /// </summary>
        private static List<int> GetSubjectsWithEncounters(
            IList<int> subjectIdList,
            IList<ExportMetaDataIntervalRecord> intervals,
            IDictionary<SubjectIntervalDataValue, SubjectIntervalDataValue> subjectIntervalData)
        {
            List<int> subjectIdsWithEncounters = new List<int>(subjectIdList.Count);
            foreach (int id in subjectIdList)
            {
                foreach (ExportMetaDataIntervalRecord interval in intervals)
                {
                    // The probe carries only the subject and interval ids, the same shape
                    // CreateForKey uses elsewhere for lookups into SubjectIntervalData.
                    if (subjectIntervalData.ContainsKey(new SubjectIntervalDataValue(id,
                        interval.IntervalId, new int?(), new DateTime?(), new int?(), new int?(), new int?())))
                    {
                        subjectIdsWithEncounters.Add(id);
                        // Stops at the first matching interval, so each subject is added at most
                        // once.
                        break;
                    }
                }
            }
            return subjectIdsWithEncounters;
        }

        /// <summary>
        /// Replaces a stored code with its display label unless the raw value is empty or the
        /// export asks for raw categorical values. When no label is found, the raw value is
        /// returned unchanged. Output types not listed in the switch pass through unchanged.
        /// </summary>
        protected string TransformVariableValueToPickListName(
            ExportColumnDefinition columnDefinition,
            string variableValue)
        {
            if (string.IsNullOrEmpty(variableValue) ||
                MetaData.ExportOptions.ShowCategoricalVariableValue)
                return variableValue;
            switch (columnDefinition.OutputVariableType)
            {
                case OutputVariableType.Normal:
                    if (columnDefinition.VariableType == VariableType.Checkbox)
                    {
                        // Parsing as float and truncating lets "1" and "1.0" both map to the Yes
                        // text and "0" to the No text. Any other number, such as "2", is kept as
                        // it was stored.
                        int checkboxValue = (int)float.Parse(variableValue);
                        variableValue = checkboxValue == 1 ? MetaData.YesText : (checkboxValue == 0 ? MetaData.NoText : variableValue);
                        break;
                    }
                    if (columnDefinition.VariableType.IsCategorical())
                    {
                        variableValue = GetPickListNameFromValue(columnDefinition.EntityId.GetValueOrDefault(), variableValue);
                        break;
                    }
                    break;
                case OutputVariableType.Recoded:
                case OutputVariableType.Calculated:
                    // Recoded and calculated columns look up labels by their output-variable id
                    // rather than the source variable's id.
                    variableValue = GetRecodedOrCalculatedPickListNameFromValue(columnDefinition.DataSetOutputVariableId, variableValue);
                    break;
            }
            return variableValue;
        }

        /// <summary>
        /// Only plain Variable entities are checked; medications and system values pass through.
        /// Null becomes an empty string, and a categorical or numeric value equal to a configured
        /// missing code is blanked. Non-numeric text in a categorical or numeric variable makes
        /// double.Parse throw.
        /// </summary>
        protected string NullOutValueIfMissingValue(
            int entityId,
            DataSetExportableEntityType entityType,
            VariableType variableType,
            string variableValue)
        {
            if (entityType != DataSetExportableEntityType.Variable)
                return variableValue;
            if (string.IsNullOrEmpty(variableValue))
                return string.Empty;
            if (variableType.IsCategorical() &&
                MetaData.IsCategoricalVariableAMissingValue(entityId, double.Parse(variableValue)))
                return string.Empty;
            if (variableType == VariableType.Numeric &&
                MetaData.IsNumericVariableAMissingValue(entityId, double.Parse(variableValue, NumberStyles.Float)))
                return string.Empty;
            return variableValue;
        }

        /// <summary>
        /// Present values are returned unchanged, except dates, which are converted from their
        /// neutral stored form to the current culture. Absent values become "0" for checkboxes. For
        /// non-interval data (-1), medications and medication groups also become "0"; everything
        /// else becomes empty.
        /// </summary>
        protected static string FormatSubjectDataValue(
            string value,
            int intervalId,
            VariableType variableType,
            DataSetExportableEntityType entityType)
        {
            if (value != null)
                return variableType == VariableType.Date
                    ? DateUtils.ConvertNeutralDateToCurrentCulture(value)
                    : value;
            return intervalId == -1
                      ? (entityType == DataSetExportableEntityType.Medication ||
                         entityType == DataSetExportableEntityType.MedicationGroup
                             ? "0"
                             : (variableType == VariableType.Checkbox
                                    ? "0"
                                    : string.Empty))
                      : (variableType == VariableType.Checkbox
                             ? "0"
                             : string.Empty);
        }

        /// <summary>
        /// Behaves like the interval-aware overload called with interval -1.
        /// </summary>
        protected static string FormatSubjectDataValue(
            string value,
            VariableType variableType,
            DataSetExportableEntityType entityType)
        {
            if (value != null)
                return variableType == VariableType.Date
                    ? DateUtils.ConvertNeutralDateToCurrentCulture(value)
                    : value;
            return entityType == DataSetExportableEntityType.Medication ||
                   entityType == DataSetExportableEntityType.MedicationGroup
                       ? "0"
                       : (variableType == VariableType.Checkbox
                              ? "0"
                              : string.Empty);
        }

        /// <summary>
        /// Resolves one system variable by comparing it to each known enum value in turn; an
        /// unmatched variable yields an empty string. Identifying fields such as names, reference
        /// id, project-specific id and screening or enrollment dates are blanked unless the project
        /// allows exporting them.
        /// </summary>
        protected string GetSystemVariableValue(int subjectId, int variableId, int intervalId)
        {
            SystemVariableEnum systemVariable = SystemVariableEnum.GetByInt(variableId);
            if (systemVariable == SystemVariableEnum.ReferenceId)
                return ProjectValue.IsReferenceIdExportAllowed ? GetSubjectInformationValue(subjectId).ReferenceId : string.Empty;
            if (systemVariable == SystemVariableEnum.EncounterDate)
                return FormatDateTimeValue(GetEncounterOccurredDate(subjectId, intervalId));
            if (systemVariable == SystemVariableEnum.EncounterExpectedDate)
                return FormatDateTimeValue(GetEncounterExpectedDate(subjectId, intervalId));
            if (systemVariable == SystemVariableEnum.Delta)
                return GetEncounterDelta(subjectId, intervalId);
            if (systemVariable == SystemVariableEnum.EncounterRewardPoints)
            {
                int? encounterRewardPoints = GetEncounterRewardPoints(subjectId, intervalId);
                string rewardPointsText = encounterRewardPoints.HasValue
                                 ? encounterRewardPoints.GetValueOrDefault().ToString(CultureInfo.InvariantCulture)
                                 : null;
                return rewardPointsText != null ? rewardPointsText : "";
            }
            if (systemVariable == SystemVariableEnum.Interval)
                return intervalId != -1 ? intervalId.ToString(CultureInfo.InvariantCulture) : string.Empty;
            if (systemVariable == SystemVariableEnum.EncounterSequence)
                return GetEncounterSequence(subjectId, intervalId);
            if (systemVariable == SystemVariableEnum.IntervalName)
                return MetaData.GetIntervalName(intervalId);
            // Status number and status text share the memo filled by CalculateStatus, so a row
            // with both columns computes the status once.
            if (systemVariable == SystemVariableEnum.IntervalStatusId)
                return GetStatusAsNumber(subjectId, intervalId).ToString(CultureInfo.InvariantCulture);
            if (systemVariable == SystemVariableEnum.IntervalStatusName)
                return GetStatusAsText(subjectId, intervalId);
            if (systemVariable == SystemVariableEnum.EncounterVariablesCompletionStatusId)
            {
                int? completionStatusId = GetDataCompletionStatusId(subjectId, intervalId);
                string completionStatusText = completionStatusId.HasValue
                                 ? completionStatusId.GetValueOrDefault().ToString(CultureInfo.InvariantCulture)
                                 : null;
                return completionStatusText != null ? completionStatusText : "";
            }
            if (systemVariable == SystemVariableEnum.EncounterVariablesCompletionStatusName)
                return GetDataCompletionStatusAsText(subjectId, intervalId);
            if (systemVariable == SystemVariableEnum.RewardPoints)
                return GetSubjectInformationValue(subjectId).RewardPoints.ToString(CultureInfo.InvariantCulture);
            if (systemVariable == SystemVariableEnum.Site)
            {
                SubjectInformationValue subjectInformationValue = GetSubjectInformationValue(subjectId);
                return MetaData.GetSiteId(subjectInformationValue.SiteId);
            }
            if (systemVariable == SystemVariableEnum.SiteCode)
            {
                SubjectInformationValue subjectInformationValue = GetSubjectInformationValue(subjectId);
                return MetaData.GetSiteCode(subjectInformationValue.SiteId);
            }
            if (systemVariable == SystemVariableEnum.SiteName)
            {
                SubjectInformationValue subjectInformationValue = GetSubjectInformationValue(subjectId);
                return MetaData.GetSiteName(subjectInformationValue.SiteId);
            }
            if (systemVariable == SystemVariableEnum.ScreeningDate)
                return ProjectValue.ShowScreeningAndEnrollmentDate ? FormatDateTimeValue(this.GetSubjectInformationValue(subjectId).ScreeningDate) : string.Empty;
            if (systemVariable == SystemVariableEnum.EnrollmentDate)
                return ProjectValue.ShowScreeningAndEnrollmentDate ? FormatDateTimeValue(this.GetSubjectInformationValue(subjectId).EnrollmentDate) : string.Empty;
            if (systemVariable == SystemVariableEnum.LastName)
                return ProjectValue.IsSubjectNameExportAllowed ? this.GetSubjectInformationValue(subjectId).LastName : string.Empty;
            if (systemVariable == SystemVariableEnum.EnrollmentStatusId)
                return GetSubjectInformationValue(subjectId).EnrollmentStatusId.ToString(CultureInfo.InvariantCulture);
            if (systemVariable == SystemVariableEnum.MiddleInitial)
                return ProjectValue.IsSubjectNameExportAllowed ? this.GetSubjectInformationValue(subjectId).MiddleInitial : string.Empty;
            if (systemVariable == SystemVariableEnum.FirstName)
                return ProjectValue.IsSubjectNameExportAllowed ? this.GetSubjectInformationValue(subjectId).FirstName : string.Empty;
            if (systemVariable == SystemVariableEnum.ProjectVariablesCompletionStatusId)
            {
                SubjectInformationValue subjectInformationValue = GetSubjectInformationValue(subjectId);
                string completionStatusText = subjectInformationValue != null
                                 ? subjectInformationValue.DataCompletionStatusId.ToString(CultureInfo.InvariantCulture)
                                 : null;
                return completionStatusText != null ? completionStatusText : "";
            }
            if (systemVariable == SystemVariableEnum.ProjectVariablesCompletionStatusName)
            {
                SubjectInformationValue informationValue = this.GetSubjectInformationValue(subjectId);
                return informationValue != null ? ResourceContext.ResourceProvider.GetListItemText(ResourceType.EntityList, "DataCompletionStatus", informationValue.DataCompletionStatusId) : null;
            }
            if (systemVariable == SystemVariableEnum.ProjectSpecificId)
                return ProjectValue.IsProjectSpecificIdExportAllowed ? this.GetSubjectInformationValue(subjectId).ProjectSpecificId : string.Empty;
            if (systemVariable == SystemVariableEnum.RandomizationId)
                return GetSubjectInformationValue(subjectId).RandomizationId;
            // Treatment code and name are shown when the project exposes them generally, or when
            // the user holds a treatment-viewing role for the subject's site; otherwise the
            // not-authorized text appears.
            if (systemVariable == SystemVariableEnum.TreatmentCode)
                return RandomizationManager.ShowTreatmentNameOrCode(this.ProjectValue) || this.AllowAccessToTreatmentNameAndCode(subjectId) ? this.GetSubjectInformationValue(subjectId).TreatmentCode : this._notAuthorizedText;
            if (systemVariable == SystemVariableEnum.TreatmentDisplayName)
                return GetSubjectInformationValue(subjectId).TreatmentDisplayName;
            return systemVariable == SystemVariableEnum.TreatmentName ? RandomizationManager.ShowTreatmentNameOrCode(this.ProjectValue) || this.AllowAccessToTreatmentNameAndCode(subjectId) ? this.GetSubjectInformationValue(subjectId).TreatmentName : this._notAuthorizedText : string.Empty;
        }

        /// <summary>
        /// A null date becomes an empty string; any other date is written as a short date in the
        /// current culture.
        /// </summary>
        protected static string FormatDateTimeValue(DateTime? value) => value.HasValue ? value.GetValueOrDefault().ToShortDateString() : (string)null ?? string.Empty;

        /// <summary>
        /// Gives an empty string for interval -1 or when the subject has no record for the
        /// interval.
        /// </summary>
        private string GetEncounterSequence(int subjectId, int intervalId)
        {
            this.ResetIntervalCachesIfNeeded(subjectId);
            SubjectIntervalDataValue intervalDataValue = this.GetSubjectIntervalDataValue(subjectId, intervalId);
            return intervalDataValue.IsNullObject ? "" : intervalDataValue.EncounterSequence.ToString();
        }

        /// <summary>
        /// The value is parsed as a floating-point number for the metadata lookup. An empty name
        /// falls back to the original text.
        /// </summary>
        private string GetPickListNameFromValue(int variableId, string value)
        {
            string pickListName = this.MetaData.GetPicklistNameForVariableAndValue(variableId, double.Parse(value, NumberStyles.Float));
            return string.IsNullOrEmpty(pickListName) ? value : pickListName;
        }

        private string GetRecodedOrCalculatedPickListNameFromValue(
            int dataSetOutputVariableId,
            string value)
        {
            string pickListName = this.MetaData.GetPicklistNameForOutputVariableAndValue(dataSetOutputVariableId, double.Parse(value, NumberStyles.Float));
            return string.IsNullOrEmpty(pickListName) ? value : pickListName;
        }

        /// <summary>
        /// Site access is decided by the subject's site id, so this needs a SubjectInformationValue
        /// for the subject.
        /// </summary>
        private bool AllowAccessToTreatmentNameAndCode(int subjectId)
        {
            SubjectInformationValue informationValue = this.GetSubjectInformationValue(subjectId);
            return this.HasViewTreatmentCode(informationValue.SiteId);
        }

        /// <summary>
        /// Only a ViewSubjectsTreatment assignment whose SiteId is present and equal to the
        /// requested site grants access; a role with no site id does not.
        /// </summary>
        private bool HasViewTreatmentCode(int siteId)
        {
            bool hasAccess;
            if (this._randomizationSiteAccess.TryGetValue(siteId, out hasAccess))
                return hasAccess;
            hasAccess = this._projectRoles.Any<UserRoleAssignment>(r =>
            {
                if (r.Role != UserRole.ViewSubjectsTreatment)
                    return false;
                int? roleSiteId = r.SiteId;
                return roleSiteId.GetValueOrDefault() == siteId && roleSiteId.HasValue;
            });
            this._randomizationSiteAccess.Add(siteId, hasAccess);
            return hasAccess;
        }

        /// <summary>
        /// Null when the subject has no encounter record for the interval, or when the interval is
        /// -1.
        /// </summary>
        protected DateTime? GetEncounterOccurredDate(int subjectId, int intervalId)
        {
            this.ResetIntervalCachesIfNeeded(subjectId);
            SubjectIntervalDataValue intervalDataValue = this.GetSubjectIntervalDataValue(subjectId, intervalId);
            return intervalDataValue.IsNullObject ? new DateTime?() : intervalDataValue.EncounterDate;
        }

        protected int? GetEncounterDataCompletionStatusId(int subjectId, int intervalId)
        {
            this.ResetIntervalCachesIfNeeded(subjectId);
            SubjectIntervalDataValue intervalDataValue = this.GetSubjectIntervalDataValue(subjectId, intervalId);
            return intervalDataValue.IsNullObject ? new int?() : intervalDataValue.DataCompletionStatusId;
        }

        protected int? GetEncounterRewardPoints(int subjectId, int intervalId)
        {
            this.ResetIntervalCachesIfNeeded(subjectId);
            SubjectIntervalDataValue intervalDataValue = this.GetSubjectIntervalDataValue(subjectId, intervalId);
            return intervalDataValue.IsNullObject ? new int?() : intervalDataValue.RewardPoints;
        }

        /// <summary>
        /// The expected date is the subject's reference baseline date plus the interval's
        /// SecondsFromBaseline. For example, 604800 seconds falls seven days after the reference
        /// date, and -86400 falls one day before it. An interval unknown to the metadata returns
        /// null without caching.
        /// </summary>
        private DateTime? GetEncounterExpectedDate(int subjectId, int intervalId)
        {
            ResetIntervalCachesIfNeeded(subjectId);
            if (this._subjectEncounterExpectedDateCache.TryGetValue(intervalId, out DateTime? result))
                return result;
            ExportMetaDataIntervalRecord interval = this.MetaData.GetInterval(intervalId);
            if (interval == null)
                return new DateTime?();
            SubjectInformationValue subject = this.GetSubjectInformationValue(subjectId);
            // Intervals before baseline need a first screening encounter date, and all others need
            // a baseline date. When the needed date is missing, null is cached for the interval.
            if (interval.SecondsFromBaseline < 0L)
            {
                DateTime? screeningDate = subject.FirstScreeningEncounterDate;
                if (!screeningDate.HasValue)
                {
                    this._subjectEncounterExpectedDateCache.Add(intervalId, new DateTime?());
                    return new DateTime?();
                }
            }
            else if (!subject.BaselineDate.HasValue)
            {
                this._subjectEncounterExpectedDateCache.Add(intervalId, new DateTime?());
                return new DateTime?();
            }
            TimeSpan timeFromBaseline = TimeSpan.FromSeconds((double)GetIntervalTimeData(interval).SecondsFromBaseline);
            DateTime dateTime = subject.GetReferenceBaselineDate + timeFromBaseline;
            this._subjectEncounterExpectedDateCache.Add(intervalId, new DateTime?(dateTime));
            return new DateTime?(dateTime);
        }

        /// <summary>
        /// Gives whole days from the expected date, taken at midnight, to the occurred date. An
        /// encounter three days and ten hours after expected midnight gives "3", and TimeSpan.Days
        /// truncates toward zero for negative spans. The result is empty if either date is missing.
        /// </summary>
        private string GetEncounterDelta(int subjectId, int intervalId)
        {
            ResetIntervalCachesIfNeeded(subjectId);
            DateTime? encounterOccurredDate = GetEncounterOccurredDate(subjectId, intervalId);
            DateTime? encounterExpectedDate = this.GetEncounterExpectedDate(subjectId, intervalId);
            return !encounterOccurredDate.HasValue || !encounterExpectedDate.HasValue ? string.Empty : (encounterOccurredDate.Value - DateUtils.RemoveTimePortion(encounterExpectedDate.Value)).Days.ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Never returns null. Interval -1 and absent records both yield a null object, which
        /// callers detect with IsNullObject.
        /// </summary>
        public SubjectIntervalDataValue GetSubjectIntervalDataValue(int subjectId, int intervalId)
        {
            if (intervalId == -1)
                return SubjectIntervalDataValue.CreateNull();
            SubjectIntervalDataValue forKey = SubjectIntervalDataValue.CreateForKey(subjectId, intervalId);
            SubjectIntervalDataValue intervalDataValue;
            if (!this.SubjectIntervalData.TryGetValue(forKey, out intervalDataValue))
                intervalDataValue = SubjectIntervalDataValue.CreateNull();
            return intervalDataValue;
        }

        /// <summary>
        /// Must run before any expected-date cache read, so that entries for one subject are not
        /// served for another.
        /// </summary>
        private void ResetIntervalCachesIfNeeded(int subjectId)
        {
            if (subjectId == this._encounterLastSubjectId)
                return;
            this._subjectEncounterExpectedDateCache.Clear();
            this._encounterLastSubjectId = subjectId;
        }

        /// <summary>
        /// Null when the subject has no record for the interval.
        /// </summary>
        protected int? GetDataCompletionStatusId(int subjectId, int intervalId)
        {
            SubjectIntervalDataValue forKey = SubjectIntervalDataValue.CreateForKey(subjectId, intervalId);
            SubjectIntervalDataValue intervalDataValue;
            return !this.SubjectIntervalData.TryGetValue(forKey, out intervalDataValue) ? new int?() : intervalDataValue.DataCompletionStatusId;
        }

        /// <summary>
        /// Looks up the localized completion status name, giving an empty string when there is no
        /// record or no status.
        /// </summary>
        protected string GetDataCompletionStatusAsText(int subjectId, int intervalId)
        {
            SubjectIntervalDataValue forKey = SubjectIntervalDataValue.CreateForKey(subjectId, intervalId);
            SubjectIntervalDataValue intervalDataValue;
            if (this.SubjectIntervalData.TryGetValue(forKey, out intervalDataValue) && intervalDataValue.DataCompletionStatusId.HasValue)
                return ResourceContext.ResourceProvider.GetListItemText(ResourceType.EntityList, "DataCompletionStatus", intervalDataValue.DataCompletionStatusId.Value);
            return "";
        }

        /// <summary>
        /// Recomputes only when the subject or interval differs from the last CalculateStatus call.
        /// </summary>
        protected string GetStatusAsText(int subjectId, int intervalId)
        {
            if (this._statusSubjectIdCache != subjectId || this._statusIntervalIdCache != intervalId)
                this.CalculateStatus(subjectId, intervalId);
            return this._statusTextCache;
        }

        protected int GetStatusAsNumber(int subjectId, int intervalId)
        {
            if (this._statusSubjectIdCache != subjectId || this._statusIntervalIdCache != intervalId)
                this.CalculateStatus(subjectId, intervalId);
            return this._statusIntegerCache;
        }

        /// <summary>
        /// Three cases. Interval -1 is NonInterval. A record with an encounter date is
        /// EncounterOccurred. Otherwise SubjectIntervalStatusCalculator derives the status from
        /// enrollment, death, discontinuation, baseline and screening data. The last case requires
        /// both the subject information record and the interval's metadata.
        /// </summary>
        private void CalculateStatus(int subjectId, int intervalId)
        {
            this._statusSubjectIdCache = subjectId;
            this._statusIntervalIdCache = intervalId;
            if (intervalId == -1)
            {
                SubjectIntervalStatus nonInterval = SubjectIntervalStatus.NonInterval;
                this._statusTextCache = ResourceContext.ResourceProvider.GetListItemText(ResourceType.EntityList, "SubjectIntervalStatus", nonInterval.Number);
                this._statusIntegerCache = nonInterval.Number;
            }
            else
            {
                SubjectIntervalDataValue forKey = SubjectIntervalDataValue.CreateForKey(subjectId, intervalId);
                SubjectIntervalDataValue intervalDataValue;
                if (!this.SubjectIntervalData.TryGetValue(forKey, out intervalDataValue))
                    intervalDataValue = SubjectIntervalDataValue.CreateNull();
                if (!intervalDataValue.IsNullObject && intervalDataValue.EncounterDate.HasValue)
                {
                    SubjectIntervalStatus encounterOccurred = SubjectIntervalStatus.EncounterOccurred;
                    this._statusTextCache = ResourceContext.ResourceProvider.GetListItemText(ResourceType.EntityList, "SubjectIntervalStatus", encounterOccurred.Number);
                    this._statusIntegerCache = encounterOccurred.Number;
                }
                else
                {
                    SubjectInformationValue informationValue = this.GetSubjectInformationValue(subjectId);
                    int enrollmentStatusId = informationValue.EnrollmentStatusId;
                    ExportMetaDataIntervalRecord interval = this.MetaData.GetInterval(intervalId);
                    CymeVik.Core.IntervalTimeRangeValue intervalTimeData = GetIntervalTimeData(interval);
                    DateTime getReferenceBaselineDate = informationValue.GetReferenceBaselineDate;
                    DateTime? deathDate = informationValue.DeathDate;
                    DateTime? discontinuationDate = informationValue.DiscontinuationDate;
                    long? baselineSecondsAtExportTime = informationValue.ScreeningStatusSetSecondsFromBaseline;
                    int displayOrder = (int)interval.DisplayOrder;
                    // A missing screening status is cast from 0.
                    EnrollmentStatus enrollmentStatus = (EnrollmentStatus)(!informationValue.ScreeningStatusId.HasValue ? 0 : informationValue.ScreeningStatusId.Value);
                    var firstNullScreeningDeterminer = informationValue.FirstNullScreeningDeterminer;
                    // Decides whether a screening encounter could still be created for this
                    // interval; the result is passed to the status calculator.
                    bool isScreeningEncounterCreatable = IntervalEncounterCollectionHelper.IsScreeningEncounterCreatable(intervalTimeData.IsScreeningInterval, intervalTimeData.SecondsFromBaseline, displayOrder, firstNullScreeningDeterminer);
                    SubjectIntervalStatus subjectIntervalStatus = SubjectIntervalStatusCalculator.CalculateStatusForIntervalWithoutEncounter((EnrollmentStatus)enrollmentStatusId, intervalTimeData, getReferenceBaselineDate, deathDate, discontinuationDate, baselineSecondsAtExportTime, enrollmentStatus, isScreeningEncounterCreatable);
                    this._statusTextCache = ResourceContext.ResourceProvider.GetListItemText(ResourceType.EntityList, "SubjectIntervalStatus", subjectIntervalStatus.Number);
                    this._statusIntegerCache = subjectIntervalStatus.Number;
                }
            }
        }

        /// <summary>
        /// Copies the interval's offset from baseline and its allowed window before and after into
        /// the range value that the status and date calculations use.
        /// </summary>
        private static CymeVik.Core.IntervalTimeRangeValue GetIntervalTimeData(
            ExportMetaDataIntervalRecord interval)
        {
            return new IntervalTimeRangeValue(interval.SecondsFromBaseline, interval.MaxSecondsBeforeInterval, interval.MaxSecondsAfterInterval);
        }

        /// <summary>
        /// Releases the export metadata; the null-conditional call tolerates a null MetaData.
        /// </summary>
        public void Dispose() => this.MetaData?.Dispose();
    }
}
