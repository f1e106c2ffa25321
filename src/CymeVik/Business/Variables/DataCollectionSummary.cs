/*
 * Answers data completion and signing questions about variable groups, for a project subject as a
 * whole and per encounter, by looking up rows in the status data set passed in with the subject's
 * interval encounters. Status and signed lookups read the data set on each call. The id-to-name
 * dictionary is built once in the constructor, so rows added to the data set later do not appear
 * in it. Signable means a status row exists with a complete status, and signed means a row exists
 * with IsSigned set.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Variables
{
    public class DataCollectionSummary
    {
        public DataCollectionSummary(IntervalEncounterCollection intervalEncounterCollection, VariableGroupStatusDataSet statusDataSet)
        {
            _intervalEncounterCollection = intervalEncounterCollection;
            _statusDataSet = statusDataSet;
            // Must run after _statusDataSet is assigned, since it reads both status tables.
            InitializeAllVariableGroupIds();
        }

        public IntervalEncounterCollection IntervalEncounterCollection
        {
            get { return _intervalEncounterCollection; }
        }

        public VariableGroupStatusDataSet StatusDataSet
        {
            get { return _statusDataSet; }
        }

        /// <summary>
        /// Each variable group id once, with its name, in the order described at
        /// InitializeAllVariableGroupIds: the rows of the signing screen.
        /// </summary>
        public IDictionary AllVariableGroupIds
        {
            get { return _allVariableGroupIds; }
        }

        /// <summary>
        /// Keeps list order. The interval type filter runs first, and only entries whose
        /// HasEncounter is true are returned, with or without the filter; with fixedOnly false
        /// every interval type is kept.
        /// </summary>
        public IList GetIntervalEncounters(bool fixedOnly)
        {
            IList list = new ArrayList();
            foreach (IntervalEncounter intervalEncounter in _intervalEncounterCollection.IntervalEncounterList)
            {
                if (fixedOnly && intervalEncounter.IntervalType != IntervalType.Fixed)
                {
                    continue;
                }
                if (intervalEncounter.HasEncounter)
                {
                    list.Add(intervalEncounter);
                }
            }
            return list;
        }

        public DataCompletionStatus GetEncounterDataCompletionStatus(int encounterId, int variableGroupId)
        {
            // Looks up the row by its encounter and group id pair; a missing pair gives NotSet,
            // and a stored id is cast straight to the enum.
            VariableGroupStatusDataSet.EncounterVariableGroupRow encounterVariableGroupRow = _statusDataSet.EncounterVariableGroup.FindByEncounterIdVariableGroupId(encounterId, variableGroupId);
            return encounterVariableGroupRow == null ? DataCompletionStatus.NotSet : (DataCompletionStatus)encounterVariableGroupRow.DataCompletionStatusId;
        }

        public DataCompletionStatus GetProjectSubjectDataCompletionStatus(int variableGroupId)
        {
            VariableGroupStatusDataSet.ProjectSubjectVariableGroupRow projectSubjectVariableGroupRow = FindProjectSubjectVariableGroup(variableGroupId);
            // A group without a status row for the subject reports NotSet, as for encounters.
            return projectSubjectVariableGroupRow == null ? DataCompletionStatus.NotSet : (DataCompletionStatus)projectSubjectVariableGroupRow.DataCompletionStatusId;
        }

        public bool IsProjectSubjectVariableGroupSignable(int variableGroupId)
        {
            return IsSignable(GetProjectSubjectDataCompletionStatus(variableGroupId));
        }

        public bool IsProjectSubjectVariableGroupSigned(int variableGroupId)
        {
            // A missing row counts as not signed.
            VariableGroupStatusDataSet.ProjectSubjectVariableGroupRow projectSubjectVariableGroupRow = FindProjectSubjectVariableGroup(variableGroupId);
            return projectSubjectVariableGroupRow != null && projectSubjectVariableGroupRow.IsSigned;
        }

        public bool IsEncounterVariableGroupSignable(int encounterId, int variableGroupId)
        {
            return IsSignable(GetEncounterDataCompletionStatus(encounterId, variableGroupId));
        }

        public bool IsEncounterVariableGroupSigned(int encounterId, int variableGroupId)
        {
            VariableGroupStatusDataSet.EncounterVariableGroupRow encounterVariableGroupRow = _statusDataSet.EncounterVariableGroup.FindByEncounterIdVariableGroupId(encounterId, variableGroupId);
            return encounterVariableGroupRow != null && encounterVariableGroupRow.IsSigned;
        }

        /// <summary>
        /// A group can be signed once its data is complete, with or without values (the two
        /// statuses the encounter status counts as complete); a group without a status row cannot.
        /// </summary>
        private static bool IsSignable(DataCompletionStatus status)
        {
            return status == DataCompletionStatus.Complete || status == DataCompletionStatus.NoDataAndComplete;
        }

        /// <summary>
        /// Subject rows are scanned in table order rather than by key, so if several rows share the
        /// group id, the first one decides both status and signed.
        /// </summary>
        private VariableGroupStatusDataSet.ProjectSubjectVariableGroupRow FindProjectSubjectVariableGroup(int variableGroupId)
        {
            foreach (VariableGroupStatusDataSet.ProjectSubjectVariableGroupRow row in _statusDataSet.ProjectSubjectVariableGroup)
            {
                if (row.VariableGroupId == variableGroupId)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Subject groups are added first, sorted by CategoryId then DisplayOrder, then encounter
        /// groups sorted by DisplayOrder that are not already present; ListDictionary keeps
        /// insertion order. For example, subject rows for groups 5 and 3, with encounter rows for
        /// 3, 8 and 3, give keys 5, 3, 8, and each id keeps the name from its first row.
        /// </summary>
        private void InitializeAllVariableGroupIds()
        {
            _allVariableGroupIds = new ListDictionary();
            string dviSort = string.Format("{0}, {1}", "CategoryId", "DisplayOrder");

            // An empty filter takes every row, and CurrentRows leaves out deleted rows.
            foreach (DataRowView rowView in new DataView(_statusDataSet.ProjectSubjectVariableGroup, "", dviSort, DataViewRowState.CurrentRows))
            {
                var variableGroupId = (int)rowView["VariableGroupId"];
                if (!_allVariableGroupIds.Contains(variableGroupId))
                {
                    _allVariableGroupIds.Add(variableGroupId, rowView["VariableGroupName"]);
                }
            }

            foreach (DataRowView rowView in new DataView(_statusDataSet.EncounterVariableGroup, "", "DisplayOrder", DataViewRowState.CurrentRows))
            {
                var variableGroupId = (int)rowView["VariableGroupId"];
                if (!_allVariableGroupIds.Contains(variableGroupId))
                {
                    _allVariableGroupIds.Add(variableGroupId, rowView["VariableGroupName"]);
                }
            }
        }

        private readonly IntervalEncounterCollection _intervalEncounterCollection;
        private readonly VariableGroupStatusDataSet _statusDataSet;
        private IDictionary _allVariableGroupIds;

    }
}
