/*
 * Turns cross-tab export data into a serializable model with three parts. DataSet describes the
 * data set with its intervals and variables, and each variable carries pick lists or missing-value
 * ranges. Subjects lists subjects with their encounters. Data holds one DataModel for each
 * non-empty cell. Two kinds of input are handled. With RawEncounterDataSetCrossTabData, interval
 * and encounter ids come from the current raw encounter value, and non-interval values are kept
 * once per subject and variable through a set of SubjectData keys. With other cross-tab data, the
 * ids come from the column's interval and the subject interval data.
 */
using CymeVik.Business.DataSets.Export;
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
    public class DataSetExportModel
    {
        #region Fields

        public DataSetModel DataSet;
        public IEnumerable<SubjectModel> Subjects;
        public IEnumerable<DataModel> Data;

        #endregion

        #region Constructors

        public DataSetExportModel() { }

        public DataSetExportModel(DataSetCrossTabData data)
        {
            // CreateDataModels reads rows through the cursor of data (HasAnotherRow and
            // GetNextValue), while the other two parts read only metadata and dictionaries.
            DataSet = new DataSetModel(data.MetaData);
            Subjects = CreateSubjectModels(data);
            Data = CreateDataModels(data);
        }

        #endregion

        #region Create Data Models

        /// <summary>
        /// For every row it calls GetNextValue once per column, in metadata column order, which
        /// keeps values lined up with their columns. Every continue comes after that read, so a
        /// skipped cell never shifts later values onto the wrong column. The result is a fully
        /// built List, not a deferred query.
        /// </summary>
        private static IEnumerable<DataModel> CreateDataModels(DataSetCrossTabData data)
        {
            var rawData = data as RawEncounterDataSetCrossTabData;
            var subjectDataAlreadyOutput = new HashSet<SubjectData>();
            var dataModels = new List<DataModel>();

            var columns = data.MetaData.Columns;

            while (data.HasAnotherRow())
            {
                foreach (var column in columns)
                {
                    var value = data.GetNextValue();

                    // Empty cells are skipped before the duplicate check, so an empty value never
                    // claims a subject-variable slot. A later non-empty value for the same pair
                    // can still be output.
                    if (string.IsNullOrEmpty(value))
                        continue;

                    var subjectId = data.CurrentSubjectId;
                    
                    // Only raw encounter data is checked for duplicates. For a given subject and
                    // variable, the first non-empty value is kept and later ones are dropped.
                    // Interval-category columns are never dropped by this check.
                    if (rawData != null && HasSubjectDataBeenAlreadyOutput(subjectId, column.DataSetOutputVariableId, column.VariableGroupCategory, subjectDataAlreadyOutput))
                        continue; // only output each subject variable pair one time

                    value = FormatDateValue(column.VariableType, value);

                    int? intervalId = null;
                    int? encounterId = null;

                    // Only SubjectInterval columns get interval and encounter ids; for every other
                    // column both stay null in the output.
                    if (column.VariableGroupCategory == VariableGroupCategory.SubjectInterval)
                    {
                        if (rawData != null)
                        {
                            var encounterDataValue = rawData.CurrentSubjectEncounterDataValue;
                            intervalId = encounterDataValue.IntervalId; 
                            encounterId = encounterDataValue.EncounterId;
                        }
                        else
                        {
                            intervalId = column.IntervalId == -1 ? 0 : column.IntervalId; // 'Baseline' interval has id of -1, but we want 0 for this column in exported JSON data
                            // The lookup gets the mapped id, so for a baseline column it asks for
                            // interval 0, not -1.
                            encounterId = data.GetSubjectIntervalDataValue(subjectId, intervalId.Value).EncounterId;
                        }
                    }

                    var dataModel = new DataModel
                    {
                        DataSetVariableId = column.DataSetOutputVariableId,
                        IntervalId = intervalId,
                        EncounterId = encounterId,
                        SubjectId = subjectId,
                        Value = value
                    };

                    dataModels.Add(dataModel);

                } // end foreach column
            } // end data has another row

            return dataModels;
        }

        /// <summary>
        /// Non-date values and empty values are returned unchanged. Dates must parse in the current
        /// culture before they are rewritten in JSON form.
        /// </summary>
        static string FormatDateValue(VariableType type, string value)
        {
            // parse date back into original string, but having it in US culture, so it's clearly parsable on the client when deserializing JSON
            // this is necessary because the JSON they export may be a format that requires explicit dates, versus what's in the actual NumberToDate
            // variable, which is a numeric. This still leaves the possibility the dates in this variable could be imported with a different locale, but
            // at least they are now in a consistent format
            if (type == VariableType.Date && !string.IsNullOrEmpty(value))
                value = DateUtils.GetJsonDateTime(DateUtils.ParseCurrentCulture(value));

            return value;
        }

        /// <summary>
        /// Returns true only for a repeat. ISet.Add returns false when an equal SubjectData is
        /// already present. For example, the first (5, 12) is added and gives false, and a second
        /// (5, 12) is rejected and gives true. SubjectInterval pairs return false and are never
        /// recorded.
        /// </summary>
        static bool HasSubjectDataBeenAlreadyOutput(int subjectId, int dataSetOutputVariableId, VariableGroupCategory category, ISet<SubjectData> subjectDataAlreadyOutput)
        {
            if (category == VariableGroupCategory.SubjectInterval)
                return false;

            return !subjectDataAlreadyOutput.Add(new SubjectData(subjectId, dataSetOutputVariableId));
        }

        #endregion
        #region Create Subject Models

        private static IEnumerable<SubjectModel> CreateSubjectModels(DataSetCrossTabData data)
        {
            // A subject with no encounters is kept only when the data set's
            // IncludeSubjectsWithNoEncounters flag is set.
            var allowNoEncSubjects = data.MetaData.DataSet.IncludeSubjectsWithNoEncounters;
            var rawData = data as RawEncounterDataSetCrossTabData;
            var subjectModels = new List<SubjectModel>();

            foreach (var subject in data.SubjectInformationDictionary.Values)
            {
                // Raw data takes encounters from SubjectEncounterList. Otherwise they come from
                // SubjectIntervalData entries that have an EncounterId. Each subject scans the
                // whole list. An entry with an EncounterId but no EncounterDate makes the
                // EncounterModel constructor throw.
                var encounters = rawData?.SubjectEncounterList.Where(e => e.SubjectId == subject.SubjectId).Select(e => new EncounterModel(e)).ToList() ??
                            data.SubjectIntervalData.Values.Where(e => e.SubjectId == subject.SubjectId && e.EncounterId.HasValue).Select(e => new EncounterModel(e)).ToList();

                if (allowNoEncSubjects || encounters.Count != 0)
                {
                    var subjectModel = new SubjectModel(subject, data, encounters);
                    subjectModels.Add(subjectModel);
                }
            }

            return subjectModels;
        }

        #endregion

        #region Inner Classes

        /// <summary>
        /// Describes the data set: its settings, the intervals it runs for and one VariableModel
        /// for each distinct entity among the columns.
        /// </summary>
        public class DataSetModel
        {
            #region Constructors

            public DataSetModel()
            { }

            public DataSetModel(DataSetExportMetaData metaData)
            {
                var dataSet = metaData.DataSet;
                
                Id = dataSet.DataSetId;
                Collapse = dataSet.CollapseIntervals;
                EnrolledOnly = dataSet.IncludeOnlyEnrolledSubjects;
                FilterId = dataSet.FilterId;                           
                Name = dataSet.DataSetName;
                OccurredEncountersOnly = dataSet.OnlyIncludeEncountersThatOccurred;
                OutputIntervalGroupId = dataSet.OutputIntervalGroupId;
                WorkspaceId = dataSet.WorkspaceId;

                // Intervals stays a deferred query over the metadata's interval records and is
                // evaluated each time it is enumerated, for example during serialization.
                Intervals = metaData.IntervalsToExecuteFor.Select(i => new IntervalModel(i));

                var columnList = new List<ExportColumnDefinition>();

                var variableList = new List<VariableModel>();
                // Variables points at the same list the loop fills, so it holds every added model.
                Variables = variableList;

                foreach (var column in metaData.Columns)
                {
                    // Columns are grouped by the EntityId and EntityType pair, and the first
                    // column's definition is used for the group. Because null == null holds for
                    // nullable ids, columns with a null EntityId and the same type also fold into
                    // one variable.
                    if (columnList.Any(c => c.EntityId == column.EntityId && c.EntityType == column.EntityType))
                        continue; // performance explosion problem in some data sets

                    variableList.Add(new VariableModel(metaData, column));
                    columnList.Add(column);
                }
            }

            #endregion

            #region Fields

            public int Id;
            public bool Collapse;
            public bool EnrolledOnly;
            public int? FilterId;
            public string FilterName;
            public bool OccurredEncountersOnly;
            public string Name;
            public int? OutputIntervalGroupId;
            public int? WorkspaceId;
            
            public IEnumerable<IntervalModel> Intervals;
            
            public IEnumerable<VariableModel> Variables;

            #endregion
        }

        /// <summary>
        /// One non-empty exported cell. IntervalId and EncounterId are set only for SubjectInterval
        /// columns.
        /// </summary>
        public class DataModel
        {
            #region Fields

            public int DataSetVariableId;
            public int? IntervalId;
            public int? EncounterId;
            public int SubjectId;
            public string Value;

            #endregion
        }

        public class EncounterModel
        {
            #region Constructors

            public EncounterModel()
            { }

            public EncounterModel(RawSubjectEncounterDataValue encounter)
            {
                Id = encounter.EncounterId;
                IntervalId = encounter.IntervalId;
                Date = DateUtils.GetJsonDateTime(encounter.EncounterDate);
            }

            /// <summary>
            /// Both EncounterId and EncounterDate must have values, otherwise this throws.
            /// </summary>
            public EncounterModel(SubjectIntervalDataValue encounter)
            {
                if (!encounter.EncounterId.HasValue || !encounter.EncounterDate.HasValue)
                    throw new Exception("Cannot create an EncounterModel without encounter data");

                Id = encounter.EncounterId.Value;
                IntervalId = encounter.IntervalId;
                Date = DateUtils.GetJsonDateTime(encounter.EncounterDate.Value);
            }

            #endregion

            #region Fields

            public int Id;
            public int IntervalId;
            public string Date;

            #endregion
        }

        public class IntervalModel
        {
            const int FixedIntervalTypeId = 1;

            #region Constructors

            public IntervalModel()
            { }

            public IntervalModel(ExportMetaDataIntervalRecord interval)
            {
                Id = interval.IntervalId;
                Baseline = interval.IsBaseline;
                // Fixed is true only when the interval's type id equals FixedIntervalTypeId.
                Fixed = interval.IntervalTypeId == FixedIntervalTypeId;
                Name = interval.IntervalName;
                SecondsFromBaseline = interval.SecondsFromBaseline;
            }

            #endregion

            #region Fields

            public int Id;
            public bool Baseline;
            public bool Fixed;
            public string Name;
            public long SecondsFromBaseline;

            #endregion
        }

        public class SubjectModel
        {
            #region Constructors

            public SubjectModel()
            { }

            public SubjectModel(SubjectInformationValue subject, DataSetCrossTabData data, IEnumerable<EncounterModel> encounters)
            {
                Id = subject.SubjectId;

                // Name fields and ReferenceId are copied only when the project allows their
                // export; otherwise they stay null in the output.
                if (data.ProjectValue.IsSubjectNameExportAllowed)
                {
                    FirstName = subject.FirstName;
                    LastName = subject.LastName;
                    MiddleInitial = subject.MiddleInitial;
                }
                
                if (data.ProjectValue.IsReferenceIdExportAllowed)
                {
                    ReferenceId = subject.ReferenceId;
                }
                
                Encounters = encounters;
            }

            #endregion

            #region Fields

            public int Id;
            public string FirstName;
            public string LastName;
            public string MiddleInitial;
            public string ReferenceId;
            public IEnumerable<EncounterModel> Encounters;

            #endregion
        }

        public class VariableModel
        {
            #region Constructors

            public VariableModel()
            { }

            public VariableModel(DataSetExportMetaData metaData, ExportColumnDefinition columnDefinition)
            {
                // For an "other" variable (OutputVariableType not None), Id and EntityType come
                // from the output variable. For any other variable, Id is the EntityId, or 0 when
                // EntityId is null, and EntityType is the entity type's name.
                var isOtherVariable = columnDefinition.OutputVariableType != OutputVariableType.None;

                Id = isOtherVariable ? columnDefinition.DataSetOutputVariableId : columnDefinition.EntityId ?? 0;

                Code = columnDefinition.DataExportName;
                DataEntryPrompt = columnDefinition.DataEntryPrompt;
                DataSetVariableId = columnDefinition.DataSetOutputVariableId;
                DefaultValue = columnDefinition.DefaultValue;
                Description = columnDefinition.Description;
                DisplayOrder = (int) columnDefinition.DisplayOrder;
                EntityType = isOtherVariable ? columnDefinition.OutputVariableType.ToString() : columnDefinition.EntityType.ToString();
                MaxValue = columnDefinition.MaxValue;
                MinValue = columnDefinition.MinValue;
                // Both RequiredOnCreate and Required count as required.
                Required = columnDefinition.RequiredType == RequiredType.RequiredOnCreate || columnDefinition.RequiredType == RequiredType.Required;
                Name = columnDefinition.DisplayName;
                Size = columnDefinition.FieldSize;
                Type = columnDefinition.VariableType.Description;

                var pickListViewRows = metaData.GetPickListAndMissingValuesViewForColumn(columnDefinition);

                // With no rows, both PickLists and MissingValues stay null.
                if (pickListViewRows == null || pickListViewRows.Length == 0)
                    return;

                // A numeric variable gets only MissingValues and any other type gets only
                // PickLists, so at most one of the two is set.
                if (columnDefinition.VariableType == VariableType.Numeric)
                {
                    var missingValueModels = new List<VariableMissingValueModel>();

                    foreach (var row in pickListViewRows)
                    {
                        var name = (string) row["DisplayName"];
                        var begin = (double) row["MissingValueBegin"];
                        // A null end makes a single-point range. For example, begin 7 with no end
                        // gives Begin 7 and End 7.
                        var end = row["MissingValueEnd"] == DBNull.Value ? begin : (double) row["MissingValueEnd"];

                        missingValueModels.Add(new VariableMissingValueModel {Begin = begin, End = end, Name = name});
                    }

                    MissingValues = missingValueModels;
                }
                else
                {
                    var pickListModels = new List<VariablePickListModel>();

                    foreach (var row in pickListViewRows)
                    {
                        var value = (double) row["VariablePickListElementValue"];
                        var name = (string) row["DisplayName"];
                        // A null IsMissingValue counts as false.
                        var missing = row["IsMissingValue"] != DBNull.Value && (bool) row["IsMissingValue"];

                        pickListModels.Add(new VariablePickListModel {Value = value, Missing = missing, Name = name});
                    }

                    PickLists = pickListModels;
                }
            }

            #endregion

            #region Fields

            public int Id;
            public string Code;
            public string DataEntryPrompt;
            public int DataSetVariableId;
            public string DefaultValue;
            public string Description;
            public int DisplayOrder;
            public string EntityType;
            public string MaxValue;
            public string MinValue;
            public string Name;
            public bool Required;
            public int? Size;
            public string Type;
            public IEnumerable<VariablePickListModel> PickLists;
            public IEnumerable<VariableMissingValueModel> MissingValues;

            #endregion
        }

        public class VariablePickListModel
        {
            public string Name;
            public double Value;
            public bool Missing;
        }

        public class VariableMissingValueModel
        {
            public double Begin;
            public double End;
            public string Name;
        }

        /// <summary>
        /// Value-equality key for a subject and variable pair, used by the duplicate check on raw
        /// data.
        /// </summary>
        public class SubjectData : IEquatable<SubjectData>
        {
            #region Constructors

            public SubjectData(int subjectId, int dataSetVariableId)
            {
                SubjectId = subjectId;
                DataSetVariableId = dataSetVariableId;
            }

            #endregion

            #region Overrides

            public bool Equals(SubjectData other)
            {
                return other != null && other.SubjectId == SubjectId && other.DataSetVariableId == DataSetVariableId;
            }

            public override bool Equals(object obj)
            {
                return Equals((SubjectData)obj);
            }

            /// <summary>
            /// Built from the same two fields Equals compares, so equal keys hash alike. For
            /// example, SubjectId 2 and DataSetVariableId 5 give 37 * (37 * 17 + 2 * 523) + 5 =
            /// 61980.
            /// </summary>
            public override int GetHashCode()
            {
                const int prime1 = 17;
                const int prime2 = 37;
                const int prime3 = 523;

                var hash = prime1;
                hash = prime2 * hash + SubjectId * prime3;
                hash = prime2 * hash + DataSetVariableId;
                return hash;
            }

            public override string ToString()
            {
                return "SubjectId: " + SubjectId + "; DataSetVariableId: " + DataSetVariableId;
            }

            #endregion

            #region Properties

            public int SubjectId { get; }
            public int DataSetVariableId { get; }

            #endregion
        }
        #endregion
    }
}
