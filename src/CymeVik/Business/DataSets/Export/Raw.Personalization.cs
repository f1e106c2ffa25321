using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CymeVik.Business.Encounters;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using System.Data.SqlTypes;
using ResourceType = CymeVik.Common.Core.Applications.ResourceType;

namespace CymeVik.Business.DataSets.Export
{
    /// <summary>
    /// Dictionary key for batch-read raw export values. Equality and hash use all four fields, so
    /// lookups must give the same EncounterId the data was stored under.
    /// </summary>
    public struct RawSubjectDataKey : IEquatable<RawSubjectDataKey>
    {
        /// <summary>
        /// If the EntityType is an EncounterCollectionForm, this ID is the entity Id of the collection form data record.  If the EntityType is an IntervalCollectionForm, this ID is
        /// the EncounterForm Data Record.  If the EntityType is an EncounterCollection Variable, then this Id is the EncounterVariableCollectionRecordId.  It is never set to -1.
        /// </summary>
        public Int32 EncounterId;

        #region IEquatable<RawSubjectDataKey> Members

        public bool Equals(RawSubjectDataKey other)
        {
            return other.SubjectId == SubjectId && other.EntityId == EntityId && other.EntityType == EntityType && other.EncounterId == EncounterId;
        }

        #endregion

        /// <summary>
        /// SubjectId will always be valid.
        /// </summary>
        public Int32 SubjectId;

        /// <summary>
        /// EntityId might not be valid (i.e. refers to a system variable such as Site) so it's -1 in that case
        /// </summary>
        public Int32 EntityId;

        /// <summary>
        /// EntityType will never be set to DataSetExportableEntityType.NotSet
        /// </summary>
        public DataSetExportableEntityType EntityType;

        public RawSubjectDataKey(Int32 subjectId, Int32 entityId, DataSetExportableEntityType entityType, Int32 encounterId)
        {
            SubjectId = subjectId;
            EntityId = entityId;
            EntityType = entityType;
            EncounterId = encounterId;
        }

        /// <summary>
        /// Throws InvalidCastException for null or for an object of another type, rather than
        /// returning false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals((RawSubjectDataKey)obj);
        }

        // depends upon the rule that two objects that are Equal, their hashcode should also be equal
        public override Int32 GetHashCode()
        {
            //magic number is prime
            Int32 hash = 17;

            // Example with all four fields set to 1: 17*37+523 = 1152, then 1152*37+1 = 42625,
            // then 42625*37+1 = 1577126, then 1577126*37+1 = 58353663. The arithmetic can
            // overflow, which is unchecked by default and still gives a stable hash.
            hash = hash * 37 + (SubjectId * 523);
            hash = hash * 37 + EntityId;
            hash = hash * 37 + (Int32) EntityType;
            hash = hash * 37 + EncounterId;
            return hash;
        }

        public override string ToString()
        {
            return "SubjectId: " + SubjectId + "; EntityId: " + EntityId + "; EncounterId: " + EncounterId;
        }
    }

    /// <summary>
    /// One recorded visit for a subject. The default value, with SubjectId 0, is used as the "no
    /// current encounter" marker.
    /// </summary>
    public struct RawSubjectEncounterDataValue
    {
        public int SubjectId;
        public int IntervalId;
        public int EncounterId;
        public DateTime EncounterDate;
        public int EncounterSequence;
        public int DataCompletionStatusId;
        public int RewardPoints;

        public RawSubjectEncounterDataValue(Int32 subjectId, Int32 intervalId, Int32 encounterId, DateTime encounterDate, Int32 encounterSequence, Int32 dataCompletionStatusId, Int32 rewardPoints)
        {
            SubjectId = subjectId;
            IntervalId = intervalId;
            EncounterId = encounterId;
            EncounterDate = encounterDate;
            EncounterSequence = encounterSequence;
            DataCompletionStatusId = dataCompletionStatusId;
            RewardPoints = rewardPoints;
        }
    }

    public sealed class RawEncounterDataSetCrossTabData : DataSetCrossTabData
    {
        /// <summary>
        /// -1 also stands for "no interval" and for "no subject yet" in the index checks below.
        /// </summary>
        internal const int NullEncounterId = -1;

        internal RawEncounterDataSetCrossTabData(Int32 dataSetId, Int32 projectId, IEnumerable<UserRoleAssignment> projectRoles, DataSetExportMetaData metaData)
            : base(dataSetId, projectId, projectRoles, metaData)
        {
            // Calculated variables in this export read through the raw dictionary lookup rather
            // than the base provider.
            CalculatedVariableDataProvider = GetRawAttributeValueForCalculatedVariable;
        }

        /// <summary>
        /// This method is to be called from the raw encounter export classes when pulling the data into this object.  This is different than the other class because lots of metadata
        /// is stored in other tables so lookups are less performant.  Therefore, everythign needed for the raw export is batch-read into this class and then accessed from the structures
        /// passed in from the PopulateRaw method
        /// </summary>
        /// <param name="subjectData">This is a dictionary with RawSubjectDataKey objects as the key, and containing the encounter data (or variable value on some lookups) for each variable
        /// in the DataSetExportMetaData.  Used for normal variable lookups WHEN in encounter-o-nly export.   CAUTION:  the only variable that will be looked up when peiceing together
        /// interval subjects is the encounter date.</param>
        /// <param name="subjectIdList">List of SubjectIds to use for the export.  Note that this is NOT the full list of subjects that will be worked from in the export.  If
        /// DataSet.IncludeSubjectsWithNoEncounters is false, this list will be the full list of subjects that have encounter data (not scheduled).</param>
        /// <param name="subjectInformationDictionary">Subject Information for named variables and enrollment status</param>
        /// <param name="subjectEncounterList">List of all subjects' encounters - will have interval ids filled in.</param>
        public void PopulateRaw(IDictionary<RawSubjectDataKey, string> subjectData, IList<Int32> subjectIdList, IDictionary<Int32, SubjectInformationValue> subjectInformationDictionary, IList<RawSubjectEncounterDataValue> subjectEncounterList)
        {
            // Subjects with no encounters are removed when the dataset excludes them. Otherwise
            // every given subject gets at least one row.
            if (!MetaData.DataSet.IncludeSubjectsWithNoEncounters)
            {
                List<Int32> filteredSubjectList = GetSubjectsWithEncountersRaw(subjectIdList, subjectEncounterList);
                SubjectIdList = filteredSubjectList;
            }
            else
            {
                SubjectIdList = subjectIdList;
            }
    
            RawSubjectData = subjectData;
            SubjectInformationDictionary = subjectInformationDictionary;
            SubjectEncounterList = subjectEncounterList;
        }
        
        /// <summary>
        /// Assumes both lists are ordered by subject in the same order. It walks them together in a
        /// single pass. A subject missing from subjectEncounterList, or out of order, stops
        /// matching for the rest of the list.
        /// </summary>
        private static List<Int32> GetSubjectsWithEncountersRaw(IList<Int32> subjectIdList, IList<RawSubjectEncounterDataValue> subjectEncounterList)
        {
            List<Int32> retVal = new List<Int32>(subjectIdList.Count);
            Int32 counter = 0;
            foreach (Int32 subjectId in subjectIdList)
            {
                bool subjectAdded = false;
                while (counter < subjectEncounterList.Count)
                {
                    RawSubjectEncounterDataValue rawSubjectEncounterDataValue = subjectEncounterList[counter];
                    if (subjectId != rawSubjectEncounterDataValue.SubjectId)
                    {
                        break;
                    }

                    if (!subjectAdded)
                    {
                        retVal.Add(subjectId);
                        subjectAdded = true;
                    }

                    counter++;
                }
            }

            return retVal;
        }

        public IList<RawSubjectEncounterDataValue> SubjectEncounterList { get; internal set; }
        public IDictionary<RawSubjectDataKey, string> RawSubjectData { get; internal set; }

        internal override void PopulateNormal(IDictionary<SubjectDataKey, string> subjectData, IList<Int32> subjectIdList, IDictionary<Int32, SubjectInformationValue> subjectInformationDictionary, IDictionary<SubjectIntervalDataValue, SubjectIntervalDataValue> subjectIntervalData)
        {
            // Raw exports need encounter-keyed data, so the interval-keyed population path is
            // refused.
            throw new Exception("Call method PopulateRaw instead of this method");
        }

        public override bool HasAnotherRow()
        {
            if (MetaData.NumberOfColumns == 0)
            {
                return false;
            }

            if (SubjectIdListIndex < SubjectIdList.Count - 1)
            {
                return true;
            }

            // Rows continue while either the subject list or the encounter list has items left,
            // because rows come from both.
            if (_subjectEncounterListIndex < SubjectEncounterList.Count - 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// When raw encounter types of export based off of encounters (rather than intervals) need to get the value to feed to the column in the export, they call this method.
        /// This method will look to see if the current subject/encounter are on the same subject.  If they are, it will use only the passed encounter id.  That encounter can be any
        /// ENCOUNTER-LEVEL integer (variable, encounter collection form, encounter collection variable).  If they are not, it will search the subject-encounter list for the interval id,
        /// then lookup the first encounter for that interval and use that encounter id to get the data.
        /// </summary>
        /// <param name="subjectId"></param>
        /// <param name="entityId"></param>
        /// <param name="entityType"></param>
        /// <param name="variableType"></param>
        /// <param name="intervalId"> </param>
        /// <returns></returns>
        private string GetRawAttributeValueForCalculatedVariable(Int32 subjectId, Int32 entityId, DataSetExportableEntityType entityType, VariableType variableType, Int32 intervalId, VariableGroupCategory category, bool includeMissingValues)
        {
            Int32 encounterId = NullEncounterId;

            // A real interval id asks for that interval's encounter for the current subject.
            // Otherwise the current encounter is used only when both lists point at the same
            // subject and the variable is interval-category.
            if (intervalId != NullEncounterId)
            {
                encounterId = GetEncounterIdFromIntervalIdForCurrentSubject(intervalId);
            }
            else if (AreBothListsOnSameSubject() && category == VariableGroupCategory.Interval)
            {
                //an encounter dataset can access both encounter and interval variables
                encounterId = CurrentSubjectEncounterDataValue.EncounterId;
            }

            return GetBasicAttributeValueForSubjectAndEncounter(subjectId, entityId, entityType, variableType, encounterId, includeMissingValues);
        }

        /// <summary>
        /// This is where the calling DataReader will call in to get the data for each value in an export
        /// </summary>
        /// <returns></returns>
        public override string GetNextValue()
        {
            // Same column cycling as the non-collapsed layout: column 0 starts a new row and
            // advances the position.
            int columnNumber = _getNextValueCallCount % MetaData.NumberOfColumns;
    
            if (columnNumber == 0)
            {
                SetCountersWhenNewRowEncountered();
            }
            
            string lastValue = string.Empty;

            ExportColumnDefinition columnDefinition = MetaData.GetColumnDefinition(columnNumber);
            ColumnTypeEnum columnType = columnDefinition.ColumnType;

            if (columnType == ColumnTypeEnum.NormalVariable)
            {
                lastValue = GetVariableValue(columnDefinition);
            }
            else if (columnType == ColumnTypeEnum.CalculatedVariable)
            {
                // Calculated columns are evaluated with interval -1, so the provider falls back to
                // the current encounter.
                lastValue = MetaData.GetCalculatedVariable(columnDefinition.DataSetOutputVariableId).Evaluate(CurrentSubjectId, NullEncounterId, CalculatedVariableDataProvider);
            }

            lastValue = this.TransformVariableValueToPickListName(columnDefinition, lastValue);

            _getNextValueCallCount++;
            return lastValue;
        }

        /// <summary>
        /// Starts at -1 so the first increment selects item 0.
        /// </summary>
        private Int32 _subjectEncounterListIndex = -1;
        public RawSubjectEncounterDataValue CurrentSubjectEncounterDataValue;

        private int _getNextValueCallCount;

        /// <summary>
        /// used for raw export only.  Given a subject and a variable, get the value for the subject-encounter
        /// </summary>
        /// <param name="columnDefinition"></param>
        /// <returns></returns>
        private string GetVariableValue(ExportColumnDefinition columnDefinition)
        {
            Int32 encounterId = NullEncounterId;
            if (AreBothListsOnSameSubject() && columnDefinition.VariableGroupCategory == VariableGroupCategory.Interval)
            {
                //an encounter dataset can access both encounter and interval variables
                encounterId = CurrentSubjectEncounterDataValue.EncounterId;
            }
            var useIncludeNullValues = (MetaData.ExportOptions.AlwaysIncludeMissingValues || columnDefinition.IncludeMissingValues);
            // Missing EntityId becomes 0. System variables are keyed by this id.
            return GetBasicAttributeValueForSubjectAndEncounter(CurrentSubjectId, columnDefinition.EntityId.GetValueOrDefault(), columnDefinition.EntityType, columnDefinition.VariableType, encounterId, useIncludeNullValues);
        }

        /// <summary>
        /// Gets a non-system variable value for a subject and an encounter
        /// </summary>
        /// <returns></returns>
        private string GetBasicAttributeValueForSubjectAndEncounter(Int32 subjectId, Int32 entityId, DataSetExportableEntityType entityType, VariableType variableType, Int32 encounterId, bool includeMissingValues)
        {
            if (entityType == DataSetExportableEntityType.SystemVariable)
            {
                return GetSystemVariableValueForRawExport(subjectId, entityId);
            }

            string retVal;
            // A missing key leaves retVal null, and the formatter receives that null.
            RawSubjectData.TryGetValue(new RawSubjectDataKey(subjectId, entityId, entityType, encounterId), out retVal);
            retVal = FormatSubjectDataValue(retVal, variableType, entityType);
            if(!includeMissingValues)
            {
                retVal = NullOutValueIfMissingValue(entityId, entityType, variableType, retVal);
            }

            return retVal;
        }

        private string GetSystemVariableValueForRawExport(Int32 subjectId, Int32 variableId)
        {
            SystemVariableEnum systemVariable = SystemVariableEnum.GetByInt(variableId);
            
            // These are per-subject values, not per-encounter, so they are looked up without an
            // encounter.
            if (systemVariable == SystemVariableEnum.ReferenceId
                || systemVariable == SystemVariableEnum.Site
                || systemVariable == SystemVariableEnum.SiteCode
                || systemVariable == SystemVariableEnum.SiteName
                || systemVariable == SystemVariableEnum.LastName 
                || systemVariable == SystemVariableEnum.FirstName 
                || systemVariable == SystemVariableEnum.MiddleInitial
                || systemVariable == SystemVariableEnum.ProjectSpecificId
                || systemVariable == SystemVariableEnum.EnrollmentDate
                || systemVariable == SystemVariableEnum.EnrollmentStatusId
                || systemVariable == SystemVariableEnum.ProjectVariablesCompletionStatusId
                || systemVariable == SystemVariableEnum.ProjectVariablesCompletionStatusName
                || systemVariable == SystemVariableEnum.RandomizationId
                || systemVariable == SystemVariableEnum.RewardPoints
                || systemVariable == SystemVariableEnum.ScreeningDate
                || systemVariable == SystemVariableEnum.TreatmentCode
                || systemVariable == SystemVariableEnum.TreatmentDisplayName
                || systemVariable == SystemVariableEnum.TreatmentName)
            {
                return GetSystemVariableValue(subjectId, variableId, NullEncounterId);
            }
            
            if (systemVariable == SystemVariableEnum.Interval 
                || systemVariable == SystemVariableEnum.IntervalName)
            {
                return GetSystemVariableValue(subjectId, variableId, CurrentIntervalId);
            }
            
            if (systemVariable == SystemVariableEnum.EncounterDate && AreBothListsOnSameSubject())
            {
                DateTime? value = CurrentSubjectEncounterDataValue.EncounterDate;
                // The SQL minimum date marks "no date" and is output as empty.
                if (value == SqlDateTime.MinValue.Value) value = null;
                return FormatDateTimeValue(value);
            }
            
            if (systemVariable == SystemVariableEnum.EncounterSequence && AreBothListsOnSameSubject())
            {
                Int32 encounterSequence = CurrentSubjectEncounterDataValue.EncounterSequence;
                return encounterSequence.ToString();
            }
            
            if (systemVariable == SystemVariableEnum.EncounterVariablesCompletionStatusId && AreBothListsOnSameSubject())
            {
                Int32 dataCompletionStatusValue = CurrentSubjectEncounterDataValue.DataCompletionStatusId;
                return dataCompletionStatusValue.ToString(CultureInfo.InvariantCulture);
            }

            if (systemVariable == SystemVariableEnum.EncounterVariablesCompletionStatusName && AreBothListsOnSameSubject())
            {
                Int32 dataCompletionStatusValue = CurrentSubjectEncounterDataValue.DataCompletionStatusId;
                return ResourceContext.ResourceProvider.GetListItemText(ResourceType.EntityList, "DataCompletionStatus", dataCompletionStatusValue);
            }

            if (systemVariable == SystemVariableEnum.EncounterRewardPoints && AreBothListsOnSameSubject())
            {
                Int32 encounterRewardPoints = CurrentSubjectEncounterDataValue.RewardPoints;
                return encounterRewardPoints.ToString();
            }

            // Encounter fields are blank on rows where no encounter lines up with the subject,
            // such as a subject with no encounters.
            return string.Empty;
        }

        private Int32 CurrentIntervalId
        {
            get
            {
                if (!AreBothListsOnSameSubject())
                {
                    return NullEncounterId;
                }
                else
                {
                    return CurrentSubjectEncounterDataValue.IntervalId;
                }
            }
        }

        private bool AreBothListsOnSameSubject()
        {
            // SubjectId 0 is the empty marker left once the encounter list is exhausted. It must
            // never count as a match.
            return CurrentSubjectEncounterDataValue.SubjectId != 0 && CurrentSubjectId == CurrentSubjectEncounterDataValue.SubjectId;
        }

        /// <summary>
        /// When called, this will always set the subject and encounter.
        /// </summary>
        private void SetCountersWhenNewRowEncountered()
        {
            // NullEncounterId (-1) here means the subject index has not started yet. The first row
            // advances both lists.
            if ( SubjectIdListIndex == NullEncounterId )
            {
                IncrementSubjectDuringProcessing();
                IncrementSubjectEncounterDuringProcessing();
            }
            else
            {
                // A row is a subject's encounter while the two match. Once the subject's
                // encounters run out, the next subject is taken. A subject without encounters gets
                // one row, and the encounter pointer waits for it.
                if ( AreBothListsOnSameSubject() )
                {
                    IncrementSubjectEncounterDuringProcessing();
                    if (!AreBothListsOnSameSubject())
                    {
                        IncrementSubjectDuringProcessing();
                    }
                }
                else
                {
                    IncrementSubjectDuringProcessing();
                }
            }
        }

        /// <summary>
        /// This method is to be called in Raw export only.  This will look in the SubjectEncounterList for the passed interval Id and the current subject and return the first Encounter Id matching that subject and
        /// that interval.  Otherwise, it will return -1.
        /// </summary>
        /// <param name="intervalId"></param>
        /// <returns></returns>
        private Int32 GetEncounterIdFromIntervalIdForCurrentSubject(Int32 intervalId)
        {
            // Searches the current subject's block of encounters, first forward from the current
            // position and then backward. It relies on the list being grouped by subject.
            if (CurrentSubjectEncounterDataValue.SubjectId == 0 || intervalId == NullEncounterId)
            {
                return NullEncounterId;
            }

            Int32 subjectId = CurrentSubjectEncounterDataValue.SubjectId;
            for (Int32 i = _subjectEncounterListIndex; i < SubjectEncounterList.Count; i++)
            {
                RawSubjectEncounterDataValue subjectEncounter = SubjectEncounterList[i];
                Int32 currentSubjectId = subjectEncounter.SubjectId;
                if (subjectId != currentSubjectId)
                {
                    break;
                }
                else
                {
                    if (intervalId == subjectEncounter.IntervalId)
                    {
                        return subjectEncounter.EncounterId;
                    }
                }
            }

            for (Int32 i = _subjectEncounterListIndex; i >= 0; i--)
            {
                RawSubjectEncounterDataValue subjectEncounter = SubjectEncounterList[i];
                Int32 currentSubjectId = subjectEncounter.SubjectId;
                if (subjectId != currentSubjectId)
                {
                    break;
                }
                else
                {
                    if (intervalId == subjectEncounter.IntervalId)
                    {
                        return subjectEncounter.EncounterId;
                    }
                }
            }

            return NullEncounterId;
        }

        /// <summary>
        /// Move on to next Encounter-Interval combination result.
        /// </summary>
        private void IncrementSubjectEncounterDuringProcessing()
        {
            // It's an IList so don't need to check for numberOfRecords here.
            if (SubjectEncounterList.Count > _subjectEncounterListIndex + 1)
            {
                _subjectEncounterListIndex++;
                CurrentSubjectEncounterDataValue = SubjectEncounterList[_subjectEncounterListIndex];
            }
            else
            {
                // Past the end the current value is reset to the default, SubjectId 0, so
                // AreBothListsOnSameSubject becomes false.
                CurrentSubjectEncounterDataValue = new RawSubjectEncounterDataValue();
            }
        }
    }

    public sealed class SpssColumnAttributesValue
    {
        private readonly ExportColumnDefinition _columnDefinition;
        private readonly string _displayName;
        private readonly string _exportName;

        public SpssColumnAttributesValue(ExportColumnDefinition columnDefinition)
        {
            _columnDefinition = columnDefinition;
            _displayName = columnDefinition.CreateColumnName(false);
            _exportName = columnDefinition.CreateColumnName(true);
        }

        public ExportColumnDefinition ColumnDefinition
        {
            get { return _columnDefinition; }
        }
        public int DataSetOutputVariableId
        {
            get { return _columnDefinition.DataSetOutputVariableId; }
        }
        public int? EntityId
        {
            get { return _columnDefinition.EntityId; }
        }
        public DataSetExportableEntityType EntityType
        {
            get { return _columnDefinition.EntityType; }
        }
        public OutputVariableType OutputVariableType
        {
            get { return _columnDefinition.OutputVariableType; }
        }
        public VariableType VariableType
        {
            get { return _columnDefinition.VariableType; }
        }

        public string DisplayName
        {
            get { return _displayName; }
        }
        public string ExportName
        {
            get { return _exportName; }
        }
        public int FieldSize
        {
            // A missing field size is reported as 0.
            get { return _columnDefinition.FieldSize.HasValue ? _columnDefinition.FieldSize.Value : 0; }
        }
    }

    public struct SubjectDataKey : IEquatable<SubjectDataKey>
    {
        /// <summary>
        /// SubjectId will always be valid.
        /// </summary>
        public Int32 SubjectId;

        /// <summary>
        /// EntityId might not be valid (i.e. refers to a system variable such as Site) so it's -1 in that case
        /// </summary>
        public Int32 EntityId;

        /// <summary>
        /// EntityType will never be set to DataSetExportableEntityType.NotSet
        /// </summary>
        public DataSetExportableEntityType EntityType;

        /// <summary>
        /// IntervalId will be NULL if this dataset is not an interval dataset or if EntityType is DataSetExportableEntityType.ProjectCollectionForm or DataSetExportableEntityType.SiteCollectionForm.
        /// It will be set to the IntervalId on this record, or -1...it will never be null.
        /// </summary>
        public Int32 IntervalId;

        public SubjectDataKey(Int32 subjectId, Int32 entityId, DataSetExportableEntityType entityType, Int32 intervalId)
        {
            SubjectId = subjectId;
            EntityId = entityId;
            EntityType = entityType;
            IntervalId = intervalId;
        }

        #region IEquatable<SubjectDataKey> Members

        public bool Equals(SubjectDataKey other)
        {
            return other.SubjectId == SubjectId && other.EntityId == EntityId && other.EntityType == EntityType && other.IntervalId == IntervalId;
        }

        #endregion

        public override bool Equals(object obj)
        {
            // Throws InvalidCastException for null or for an object of another type.
            return Equals((SubjectDataKey)obj);
        }

        // depends upon the rule that two objects that are Equal, their hashcode should also be equal
        public override int GetHashCode()
        {
            //magic number is prime
            int hash = 17;

            // Same hash scheme as RawSubjectDataKey, with IntervalId in place of EncounterId.
            hash = hash * 37 + (SubjectId * 523);
            hash = hash * 37 + EntityId;
            hash = hash * 37 + (int)EntityType;
            hash = hash * 37 + IntervalId;
            return hash;
        }

        public override string ToString()
        {
            return "SubjectId: " + SubjectId + "; EntityId: " + EntityId + "; IntervalId: " + IntervalId;
        }
    }

    public sealed class SubjectInformationValue
    {
        public SubjectInformationValue(
            Int32 subjectId, 
            string referenceId, 
            string projectSpecificId, 
            Int32 siteId, 
            DateTime? screeningDate, 
            DateTime? enrollmentDate, 
            Int32 enrollmentStatusId, 
            Int32 dataCompletionStatusId, 
            string lastName, 
            string firstName, 
            string middleInitial, 
            string randomizationId, 
            Int32 rewardPoints, 
            string treatmentCode, 
            string treatmentDisplayName, 
            string treatmentName,
            DateTime? baselineDate,
            DateTime? firstScreeningEncounterDate,
            Int64? firstScreeningSecondsFromBaseline,
            DateTime? deathDate,
            DateTime? discontinuationDate,
            Int64? screeningStatusSetSecondsFromBaseline,
            int? screeningStatusId,
            CymeVik.Business.Intervals.IntervalOrder firstNullScreeningDeterminer)
        {
            SubjectId = subjectId;
            ReferenceId = referenceId;
            ProjectSpecificId = projectSpecificId;
            SiteId = siteId;
            ScreeningDate = screeningDate;
            EnrollmentDate = enrollmentDate;
            EnrollmentStatusId = enrollmentStatusId;
            DataCompletionStatusId = dataCompletionStatusId;
            LastName = lastName;
            FirstName = firstName;
            MiddleInitial = middleInitial;
            RandomizationId = randomizationId;
            RewardPoints = rewardPoints;
            TreatmentCode = treatmentCode;
            TreatmentDisplayName = treatmentDisplayName;
            TreatmentName = treatmentName;
            BaselineDate = baselineDate;
            FirstScreeningEncounterDate = firstScreeningEncounterDate;
            FirstScreeningSecondsFromBaseline = firstScreeningSecondsFromBaseline;
            DeathDate = deathDate;
            DiscontinuationDate = discontinuationDate;
            ScreeningStatusSetSecondsFromBaseline = screeningStatusSetSecondsFromBaseline;
            ScreeningStatusId = screeningStatusId;
            FirstNullScreeningDeterminer = firstNullScreeningDeterminer;
        }

        public Int32 SubjectId { get; private set; }
        public string ReferenceId { get; private set; }
        public string ProjectSpecificId { get; private set; }
        public Int32 SiteId { get; private set; }
        public DateTime? ScreeningDate { get; private set; }
        public DateTime? EnrollmentDate { get; private set; }
        public Int32 EnrollmentStatusId { get; private set; }
        public Int32 DataCompletionStatusId { get; private set; }
        public string LastName { get; private set; }
        public string FirstName { get; private set; }
        public string MiddleInitial { get; private set; }
        public string RandomizationId { get; private set; }
        public Int32 RewardPoints { get; private set; }
        public string TreatmentCode { get; private set; }
        public string TreatmentDisplayName { get; private set; }
        public string TreatmentName { get; private set; }
        public DateTime? BaselineDate { get; private set; }
        public DateTime? FirstScreeningEncounterDate { get; private set; }
        public Int64? FirstScreeningSecondsFromBaseline { get; private set; }
        public DateTime? DeathDate { get; private set; }
        public DateTime? DiscontinuationDate { get; private set; }
        public Int64? ScreeningStatusSetSecondsFromBaseline { get; private set; }
        public CymeVik.Business.Intervals.IntervalOrder FirstNullScreeningDeterminer { get; private set; }
        public Int32? ScreeningStatusId { get; private set; }

        private DateTime? _referenceBaselineDate;
        /// <summary>
        /// Computed on first read and then cached. Enrollment status 4 is passed to
        /// CalculateReferenceBaselineDate as the isEnrolled flag.
        /// </summary>
        public DateTime GetReferenceBaselineDate
        {
            get
            {
                if (!_referenceBaselineDate.HasValue)
                {
                    bool isEnrolled = EnrollmentStatusId == (int)EnrollmentStatus.Enrolled;

                    _referenceBaselineDate = EncounterUtils.CalculateReferenceBaselineDate(isEnrolled, BaselineDate, FirstScreeningEncounterDate, FirstScreeningSecondsFromBaseline);
                }

                return _referenceBaselineDate.Value;
            }
        }
    }

}
