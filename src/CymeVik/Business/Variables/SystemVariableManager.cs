/*
 * Loads the system variable groups once, in the static constructor, and serves them from memory.
 * The constructor reads the group list and builds a VariableGroup for each row with its variables,
 * adding pick lists drawn from resource lists for the encounter and project subject groups. It
 * then indexes every variable by id and by Code. The group list and groups are handed out as
 * copies, while variables are returned as the shared cached instances. A failure while loading
 * surfaces as a TypeInitializationException on first use of the class, and every later use fails
 * the same way.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Variables
{
    public static class SystemVariableManager
    {
        /// <summary>
        /// Ids of the interval name and encounter date system variables.
        /// </summary>
        public static readonly IList EncounterVariablesForNonFixedIntervals = new[]
        {
            SystemVariableEnum.IntervalName.IntValue,
            SystemVariableEnum.EncounterDate.IntValue
        };

        /// <summary>
        /// Keyed by each variable's Code and filled together with VariablesDictionary.
        /// </summary>
        private static readonly IDictionary VariablesByDataExportNameDictionary = CollectionUtils.CreateCaseInsensitiveHashtable();
        private static readonly VariableGroupLinkDataSet VariableGroupList;
        private static readonly IDictionary<int, VariableGroup> VariableGroupsDictionary;
        private static readonly IDictionary<int, Variable> VariablesDictionary = new Dictionary<int, Variable>();

        /// <summary>
        /// Returns a copy so callers cannot change the cached list; null only if the loaded list
        /// was null.
        /// </summary>
        public static VariableGroupLinkDataSet GetVariableGroupList()
        {
            return (VariableGroupLinkDataSet)VariableGroupList?.Copy();
        }
        /// <summary>
        /// The indexer throws KeyNotFoundException when no group was loaded for the enum value; a
        /// found group is returned as a copy.
        /// </summary>
        public static VariableGroup GetVariableGroup(SystemVariableGroupEnum systemVariableGroupType)
        {
            VariableGroup variableGroup = VariableGroupsDictionary[(int)systemVariableGroupType];
            return variableGroup?.Copy();
        }

        /// <summary>
        /// Returns null for an unknown id, and the cached instance itself, not a copy, for a known
        /// one.
        /// </summary>
        public static Variable GetVariable(int systemVariableId)
        {
            return VariablesDictionary.TryGetValue(systemVariableId, out var variable) ? variable : null;
        }

        public static DataEntryVariableDefinition GetDataEntryVariableDefinition(int systemVariableId)
        {
            Variable variable = GetVariable(systemVariableId);

            if (variable == null)
            {
                return null;
            }

            return VariableUtils.ConvertToDataEntryVariable(variable);
        }


        /// <summary>
        /// Looks up by variable Code, the key used when the dictionary is filled.
        /// </summary>
        public static Variable GetVariableByDataExportName(string dataExportName)
        {
            return (Variable)VariablesByDataExportNameDictionary[dataExportName];
        }


        /// <summary>
        /// Each group row is copied into a fresh one-row dataset, so every VariableGroup has its
        /// own group row, and the variables for that group are read from the DAO once per row.
        /// Groups other than the two named ones get an empty pick list table, and every group gets
        /// an empty missing value table.
        /// </summary>
        private static IDictionary<int, VariableGroup> CreateSystemVariableGroupsDictionary(VariableGroupLinkDataSet allVariableGroupsDs)
        {
            IDictionary<int, VariableGroup> variableGroupDictionary = new Dictionary<int, VariableGroup>(allVariableGroupsDs.VariableGroup.Count);

            foreach (VariableGroupLinkDataSet.VariableGroupRow groupRow in allVariableGroupsDs.VariableGroup)
            {
                int variableGroupId = groupRow.VariableGroupId;
                VariableGroupLinkDataSet newVariableGroupLinkDs = CreateNewVariableGroupDataSetFromRow(groupRow);
                VariableDataSet variableDs = SystemVariableDAO.SelectSystemVariableData(variableGroupId);
                var pickListElementsDataTable = new VariablePickListElementDataSet.VariablePickListElementDataTable();

                if (variableGroupId == (int)SystemVariableGroupEnum.EncounterVariables)
                {
                    AddIntervalPicklists(pickListElementsDataTable);
                }
                else if (variableGroupId == (int)SystemVariableGroupEnum.ProjectSubjectVariables)
                {
                    AddProjectSubjectPicklists(pickListElementsDataTable);
                }

                VariableGroup variableGroup = new VariableGroup(-1, newVariableGroupLinkDs, variableDs, pickListElementsDataTable,
                                                                new VariableMissingValueDataSet.VariableMissingValueDataTable());

                variableGroupDictionary.Add(variableGroupId, variableGroup);
            }

            return variableGroupDictionary;
        }

        /// <summary>
        /// Adds the first 7 interval statuses and the first 3 completion statuses, each taken in
        /// ascending key order.
        /// </summary>
        private static void AddIntervalPicklists(VariablePickListElementDataSet.VariablePickListElementDataTable dataTable)
        {
            IDictionary<int, string> statuses = new DefaultResourceProvider().GetList<int>(ResourceType.EntityList, "SubjectIntervalStatus");
            AddPicklistRows(SystemVariableEnum.IntervalStatusId.IntValue, statuses, dataTable, 7);

            statuses = new DefaultResourceProvider().GetList<int>(ResourceType.EntityList, "DataCompletionStatus");
            AddPicklistRows(SystemVariableEnum.EncounterVariablesCompletionStatusId.IntValue, statuses, dataTable, 3);
        }

        private static void AddProjectSubjectPicklists(VariablePickListElementDataSet.VariablePickListElementDataTable dataTable)
        {
            IDictionary<int, string> enrollmentStatuses =
                new DefaultResourceProvider().GetList<int>(ResourceType.EntityList, "EnrollmentStatus");

            AddPicklistRows(SystemVariableEnum.EnrollmentStatusId.IntValue, enrollmentStatuses, dataTable, 4);

            enrollmentStatuses = new DefaultResourceProvider().GetList<int>(ResourceType.EntityList, "DataCompletionStatus");

            AddPicklistRows(SystemVariableEnum.ProjectVariablesCompletionStatusId.IntValue, enrollmentStatuses, dataTable, 3);
        }

        /// <summary>
        /// Rows are added in ascending key order with display order starting at 1, and each row
        /// uses the key as both its id and its value. The limit is checked after adding, so with
        /// numberToInclude 3 and five entries the three lowest keys are added and the loop stops
        /// when displayOrder reaches 4; a non-empty dictionary always yields at least one row.
        /// </summary>
        private static void AddPicklistRows(int variableId, IDictionary<int, string> dataDictionary,
                                            VariablePickListElementDataSet.VariablePickListElementDataTable dataTable, int numberToInclude)
        {
            var enumerable = dataDictionary.OrderBy(d => d.Key);
            int displayOrder = 1;

            foreach (KeyValuePair<int, string> item in enumerable)
            {
                VariablePickListElementDataSet.VariablePickListElementRow row = dataTable.NewVariablePickListElementRow();
                row.VariableIdentity = variableId;
                row.VariablePickListElementId = item.Key;
                row.VariablePickListElementValue = item.Key;
                row.DisplayName = item.Value;
                row.DisplayOrder = displayOrder++;
                row.IsMissingValue = false;
                dataTable.AddVariablePickListElementRow(row);

                if (displayOrder > numberToInclude)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Copies the five group columns into a new row of a new dataset rather than reusing the
        /// source row, which stays in the shared list.
        /// </summary>
        private static VariableGroupLinkDataSet CreateNewVariableGroupDataSetFromRow(VariableGroupLinkDataSet.VariableGroupRow groupRow)
        {
            VariableGroupLinkDataSet newDataset = new VariableGroupLinkDataSet();
            VariableGroupLinkDataSet.VariableGroupRow newGroupRow = newDataset.VariableGroup.NewVariableGroupRow();

            newGroupRow.VariableGroupIdentity = groupRow.VariableGroupIdentity;
            newGroupRow.VariableGroupId = groupRow.VariableGroupId;
            newGroupRow.CategoryId = groupRow.CategoryId;
            newGroupRow.VariableGroupName = groupRow.VariableGroupName;
            newGroupRow.DisplayOrder = groupRow.DisplayOrder;

            newDataset.VariableGroup.AddVariableGroupRow(newGroupRow);

            return newDataset;
        }

        /// <summary>
        /// Add throws on a duplicate Code or VariableId, which aborts the static constructor.
        /// </summary>
        private static void PopulateVariablesByIdAndDataExportNameDictionaries(IDictionary<int, VariableGroup> variableGroups)
        {
            foreach (VariableGroup variableGroup in variableGroups.Values)
            {
                foreach (Variable variable in variableGroup.Variables)
                {
                    VariablesByDataExportNameDictionary.Add(variable.Code, variable);
                    VariablesDictionary.Add(variable.VariableId, variable);
                }
            }
        }
        
        /// <summary>
        /// Order is required: the group dictionary is built from the list, and the variable indexes
        /// from the groups. Static field initializers run before this body, so both variable
        /// dictionaries already exist when they are filled.
        /// </summary>
        static SystemVariableManager()
        {
            VariableGroupList = CymeVik.Data.Dao.SystemVariableDAO.SelectSystemVariableGroupList();
            VariableGroupsDictionary = CreateSystemVariableGroupsDictionary(VariableGroupList);
            PopulateVariablesByIdAndDataExportNameDictionaries(VariableGroupsDictionary);
        }
    }
}
