using System;
using System.Data;
using System.Data.SqlTypes;
using System.Collections;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;
using CymeVik.Business.Projects;
using CymeVik.Business.Intervals;
using CymeVik.Business.Medications;
using CymeVik.Business.Variables;

namespace CymeVik.Business.ExportEntity
{
	/*
	 * ExportEntityManager - the class responsible for building the export tree
	 * 
	 * Features:
	 * 1) Constructs navigation tree objects in structures/containers that can be easily data-bound to a 
	 *    GUI tree object or used in a limited way for mapping input/output data
	 * 2) Knows about "Intervals" (called "encounters" in the database), and adds them to the tree object
	 *    as needed
	 * 3) Contains many utility methods which can be used to help build the navigation tree object
	 * 
	 * Notes:
	 * Since the export tree object can end up being very big once intervals and repeated variables
	 * are considered, it has been written to take advantage, whenever possible, of referenced object
	 * instead of doing copies.
	 */
	public sealed class ExportEntityManager
	{
		// ************************************************
		// STATIC MATERIAL
		// ************************************************
		
		// label used when creating tree clone for project setup
		private const string UNIVERSAL_SUBJECT_VARIABLES_LABEL = "Universal Subject Variables";
		// label used when creating tree clone for project setup
		private const string PROJECT_SUBJECT_VARIABLES_LABEL = "Project Variables";
		// label used when creating tree clone for project setup
		private const string INTERVAL_VARIABLES_LABEL = "Encounter Variables";

		/// <summary>
		/// Used when the variable is not attached to any interval - no output interval.
		/// </summary>
		private const int VariableGroupIdForAllIntervals = -1;
		
		// the external TreeObject is the root
		private const int RootEntityId = -1;
		// the variables entity is the root of all the export variables (subject variables, project variables, 
		// system variables, interval (encounter) variables, etc.
		private const int VariablesRootEntityId = -2;
		
		// the medication group has been taken root (used for display only)
		private const int MedicationGroupHasTakenRootEntityId = -3;
		// the medication group dose root (used for display only)
		private const int MedicationGroupDoseRootEntityId = -4;
		// the medication has been taken root (used for display only)
		private const int MedicationHasTakenRootEntityId = -5;
		// the medication dose root (used for display only)
		private const int MedicationDoseRootEntityId = -6;
		// the subject variable group stuff is rooted here (needed for setting the display nodes properly)
		private const int SubjectVariableGroupRootEntityId = -7;
		// the project variable group stuff is rooted here (needed for setting the display nodes properly)
		private const int ProjectVariableGroupRootEntityId = -8;
		// the interval variable group stuff is rooted here (needed for setting the display nodes properly)
		private const int IntervalVariableGroupRootEntityId = -9;

		// the medication groups are rooted here
		private const int MedicationGroupRootEntityId = -200;
		// the medications are rooted here
		private const int MedicationRootEntityId = -400;

		/// <summary>
		/// Used to determine if the export tree has interval variables that can be exported.
		/// </summary>
		/// <param name="root"></param>
		/// <returns></returns>
		public static bool HasIntervalVariableGroups(ExportEntityBase root)
		{
			// Only the fixed shape is searched: the variables root (-2) directly under the given
			// root, then the interval variable group root (-9) under it. A tree built without
			// variables, or without interval groups, yields false.
			foreach (ExportEntityBase entity in root.Children)
			{
				if ((entity.EntityId == VariablesRootEntityId) && (entity.EntityType == EntityType.Variable))
				{
					foreach (ExportEntityBase entity2 in entity.Children)
					{
						if ((entity2.EntityId == IntervalVariableGroupRootEntityId) && (entity2.EntityType == EntityType.Variable))
						{
							// The interval root exists but is empty when no interval variable
							// group received intervals and unused groups were not kept.
							return ((entity2.Children.Count > 0) ? true : false);
						}
					}
				}
			}
			return false;	// never found
		}

		/// <summary>
		/// Project setup always uses the project's own intervals (no output interval group) and
		/// includes non-fixed ones, so the tree is built the same way whatever the export settings
		/// are.
		/// </summary>
		public static ExportEntityBase GetAllExportEntitiesForProjectSetup(int customerId, int projectId)
		{
			// Non-fixed intervals are included so that setup can see every interval the project
			// has.
			DataView allIntervals = GetIntervalsView(projectId, SqlInt32.Null, true);
			
			ExportEntityNodeKey key = new ExportEntityNodeKey(RootEntityId, EntityType.None, VariableGroupCategory.Date);
			ExportEntityBase root = new ExportEntityBase(key, "All", "", (short)1, true, false, false);

			// add variable stuff
			ExportEntityBase variableGroupsOnly = SelectVariableEntityGroupsForProjectSetup(
				customerId, projectId, allIntervals);
			
			root.Children.Add(variableGroupsOnly);
			
			return root; // all done
		}

		/// <summary>
		/// Builds the export tree for the given project with the requested entity types.
		/// </summary>
		public static ExportEntityBase GetAllExportEntities(int customerId, ProjectValue projectValue,
            SqlInt32 outputIntervalGroupId, EntityType entitiesToInclude, bool includeNonFixedIntervals,
            bool includeOnlyExportableVariables,
            bool includeUnusedIntervalVariableGroups)
		{

			// When an output interval group is given, the view holds output intervals in place of
			// the project's encounters; the later FindRows calls depend on which of the two
			// sources was used.
			DataView allIntervals = GetIntervalsView(projectValue.ProjectId, outputIntervalGroupId, includeNonFixedIntervals);

			ExportEntityNodeKey key = new ExportEntityNodeKey(RootEntityId, EntityType.None, VariableGroupCategory.Date);
			ExportEntityBase root = new ExportEntityBase(key, "All", "", (short)1, true, false, false);

			// Passed down so that interval variables are keyed by the "all intervals" selector
			// (-1) and not by their own group id.
			bool useOutputIntervals = !outputIntervalGroupId.IsNull;


			// add variable stuff
			if ((IsTypeIncluded(entitiesToInclude, EntityType.Variable)) || (IsTypeIncluded(entitiesToInclude, EntityType.SystemVariable)))
			{
                ExportEntityBase variableGroups = SelectVariableEntityGroups(customerId,
                    projectValue, allIntervals, entitiesToInclude, useOutputIntervals, includeOnlyExportableVariables,
                    includeUnusedIntervalVariableGroups);
				root.Children.Add(variableGroups);
			}

			// add medication stuff
			if (IsTypeIncluded(entitiesToInclude, EntityType.Medication))
			{
				ExportEntityBase medications = SelectMedicationEntityGroup(projectValue.ProjectId, allIntervals);
				root.Children.Add(medications);
			}
			
			// add medication group stuff
			if (IsTypeIncluded(entitiesToInclude, EntityType.MedicationGroup))
			{
				ExportEntityBase medicationGroups = SelectMedicationGroupEntityGroup(projectValue.ProjectId, allIntervals);
				root.Children.Add(medicationGroups);
			}

			return root; // all done
		}

		/// <summary>
		/// Returns the data export name of the given entity.
		/// </summary>
		/// <param name="entityId"></param>
		/// <param name="entityType"></param>
		/// <returns></returns>
		public static string GetDataExportName(int entityId, EntityType entityType)
		{
			if (entityType == EntityType.Variable)
			{
				// Regular variables look up the current export name, while system, medication and
				// group entities use their own managers.
				return VariableManager.GetVariablesCurrentDataExportName(entityId);
			}
			else if (entityType == EntityType.SystemVariable)
			{
				Variable variable = SystemVariableManager.GetVariable(entityId);
				return variable.DataExportName;
			}
			else if (entityType == EntityType.Medication)
			{
				return MedicationManager.GetDataExportName(entityId);
			}
			else if (entityType == EntityType.MedicationGroup)
			{
				return MedicationGroupManager.GetDataExportName(entityId);
			}
			else
			{
				// Any type not listed here, including None and combined flags, is rejected and not
				// passed through.
				string message = "Encountered unknown entity type: " + entityType;
				throw new CymeVikException(ExceptionErrorType.InvalidData, message);
			}
		}

		private static DataView GetIntervalsView(int projectId, SqlInt32 outputIntervalGroupId, bool includeNonFixedIntervals)
		{
			IntervalDataSet allIntervals = null;
			if (outputIntervalGroupId.IsNull)
			{
				// Project intervals are loaded per variable group, so each row's VariableGroupId
				// names the group it belongs to.
				allIntervals = IntervalManager.SelectIntervalsForProjectByVariableGroup(projectId, includeNonFixedIntervals);
			}
			else
			{
				//use output intervals instead
				allIntervals = OutputIntervalDAO.SelectListData(outputIntervalGroupId.Value);
			}

			//indexed and sorted by variable group
			string sortByColumn = "VariableGroupId";
			DataView sortedAllIntervals = new DataView(allIntervals.Interval,
				String.Empty, sortByColumn, DataViewRowState.CurrentRows);

			return sortedAllIntervals;
		}

		private static ExportEntityBase SelectMedicationGroupEntityGroup(int projectId, DataView intervals)
		{
			ExportEntityNodeKey key = new ExportEntityNodeKey(MedicationGroupHasTakenRootEntityId,
				EntityType.MedicationGroup, VariableGroupCategory.Universal);
			ExportEntityBase hasTakenRoot = new ExportEntityBase(key, "Medication Group (Has Taken)",
				(short)1);

			key = new ExportEntityNodeKey(MedicationGroupDoseRootEntityId,
				EntityType.MedicationGroup, VariableGroupCategory.Interval, true);			
			ExportEntityBase doseRoot = new ExportEntityBase(key, "Medication Group (Dose)",
				(short)2);

			// load the medication groups of the project into the hasTakenRoot
			MedicationGroupDAO.GetAllMedicationGroupsForProjectAsEntity(projectId, hasTakenRoot);
			// sort so that they end up the correct order
			hasTakenRoot.Children.Sort();

			// then copy
			if (intervals.Count > 0)
			{
				CopyMedicationGroupIntoMedicationGroupDoseEntities(hasTakenRoot, doseRoot);
			}

			key = new ExportEntityNodeKey(MedicationGroupRootEntityId, EntityType.MedicationGroup, VariableGroupCategory.Universal);
			ExportEntityBase medicationGroups = new ExportEntityBase(key, "Medication Groups", (short)3);
			medicationGroups.Children.Add(hasTakenRoot);
			if (intervals.Count > 0)
			{
				AddIntervalsToMedicationGroupDoses(doseRoot, intervals);
				medicationGroups.Children.Add(doseRoot);
			}

			return medicationGroups;
		}

		private static void AddIntervalsToMedicationGroupDoses(ExportEntityBase group, DataView intervals)
		{
			// VariableGroupId in this instance means output interval
			DataRowView[] outputIntervals = intervals.FindRows(VariableGroupIdForAllIntervals);

			// The counter is not reset for each group, so it numbers every generated node in turn.
			// For example, 3 groups and 4 intervals give the numbers 0 to 11.
			short displayOrder = 0;
			foreach (MedicationGroupDoseExportEntity entity in group.Children)
			{
				foreach (DataRowView outputIntervalRow in outputIntervals)
				{
					int outputIntervalId = (int)outputIntervalRow["IntervalId"];
					string outputIntervalName = (string)outputIntervalRow["IntervalName"];

					MedicationGroupDoseExportEntity newEntity = new
						MedicationGroupDoseExportEntity(entity, outputIntervalId, outputIntervalName, displayOrder++);
						entity.Children.Add(newEntity);
				}
			}
		}

		private static void CopyMedicationGroupIntoMedicationGroupDoseEntities(
			ExportEntityBase medicationGroups, ExportEntityBase medicationGroupDoses)
		{
			int entityId;
			string displayName;
			string dataExportName;
			short displayOrder;

			MedicationGroupDoseExportEntity newEntity;


			// Each dose node is a new entity that copies the id, names and order, not a reference
			// to the has-taken node, so the two branches have separate child lists.
			foreach (MedicationGroupExportEntity group in medicationGroups.Children)
			{
				entityId = group.EntityId;
				displayName = group.DisplayName;
				dataExportName = group.DataExportName;
				displayOrder = group.DisplayOrder;

				newEntity = new MedicationGroupDoseExportEntity(entityId, displayName,
					dataExportName, displayOrder);

				medicationGroupDoses.Children.Add(newEntity);
			}
		}

		private static ExportEntityBase SelectMedicationEntityGroup(int projectId, DataView intervals)
		{
			ExportEntityNodeKey key = new ExportEntityNodeKey(MedicationHasTakenRootEntityId,
				EntityType.Medication, VariableGroupCategory.Universal);
			ExportEntityBase hasTakenRoot = new ExportEntityBase(key, "Medication (Has Taken)",
				(short)1);

			key = new ExportEntityNodeKey(MedicationDoseRootEntityId,
				EntityType.Medication, VariableGroupCategory.Interval, true);
			ExportEntityBase doseRoot = new ExportEntityBase(key, "Medication (Dose)",
				(short)2);

			// load the medications of the project into the hasTakenRoot
			MedicationDAO.GetAllMedicationsForProjectAsEntity(projectId, hasTakenRoot);
			// sort so that they end up the correct order
			hasTakenRoot.Children.Sort();

			// then copy
			if (intervals.Count > 0)
			{
				CopyMedicationIntoMedicationDoseEntities(hasTakenRoot, doseRoot);
			}

			// The medications root uses display order 2, not 3 as the medication groups root does.
			key = new ExportEntityNodeKey(MedicationRootEntityId, EntityType.Medication, VariableGroupCategory.Universal, true);
			ExportEntityBase medications = new ExportEntityBase(key, "Medications", (short)2);
			medications.Children.Add(hasTakenRoot);
			if (intervals.Count > 0)
			{
				AddIntervalsToMedicationDoses(doseRoot, intervals);
				medications.Children.Add(doseRoot);
			}

			return medications;
		}

		private static void AddIntervalsToMedicationDoses(ExportEntityBase group, DataView intervals)
		{
			// VariableGroupId in this instance means output interval
			DataRowView[] outputIntervals = intervals.FindRows(VariableGroupIdForAllIntervals);

			short displayOrder = 0;
			foreach (MedicationDoseExportEntity entity in group.Children)
			{
				foreach (DataRowView outputIntervalRow in outputIntervals)
				{
					int outputIntervalId = (int)outputIntervalRow["IntervalId"];
					string outputIntervalName = (string)outputIntervalRow["IntervalName"];

					MedicationDoseExportEntity newEntity = new
						MedicationDoseExportEntity(entity, outputIntervalId, outputIntervalName, displayOrder++);
						entity.Children.Add(newEntity);
				}
			}
		}

		private static void CopyMedicationIntoMedicationDoseEntities(
			ExportEntityBase medications, ExportEntityBase medicationDoses)
		{
			int entityId;
			string displayName;
			string dataExportName;
			short displayOrder;

			MedicationDoseExportEntity newEntity;

			foreach (MedicationExportEntity medication in medications.Children)
			{
				entityId = medication.EntityId;
				displayName = medication.DisplayName;
				dataExportName = medication.DataExportName;
				displayOrder = medication.DisplayOrder;

				newEntity = new MedicationDoseExportEntity(entityId, displayName,
					dataExportName, displayOrder);

				medicationDoses.Children.Add(newEntity);
			}
		}

        private static ExportEntityBase SelectVariableEntityGroups(int customerId,
            ProjectValue projectValue,
			DataView intervals,
			EntityType entitiesToInclude,
			bool useOutputIntervals,
            bool includeOnlyExportableVariables,
            bool includeUnusedIntervalVariableGroups)
		{
			// The view is not filtered yet, so the count covers rows for every group. A non-zero
			// count does not mean a given group has rows.
			bool haveIntervalsForVariableGroups = (intervals.Count > 0);  // no filtering yet, so a "0" means none
			
			ExportEntityNodeKey key;

			// this will hold the top-level of the universal subject variable stuff
			key = new ExportEntityNodeKey(
				SubjectVariableGroupRootEntityId, EntityType.Variable, VariableGroupCategory.Universal, true);
			ExportEntityBase subjectVariables = new ExportEntityBase
				(key, UNIVERSAL_SUBJECT_VARIABLES_LABEL, (short)1);

			// this will hold the top-level of the project subject variable stuff
			key = new ExportEntityNodeKey(
				ProjectVariableGroupRootEntityId, EntityType.Variable, VariableGroupCategory.Subject, true);
			ExportEntityBase projectVariables = new ExportEntityBase
				(key, PROJECT_SUBJECT_VARIABLES_LABEL, (short)2);

			// this will hold the top-level of interval variable stuff
			ExportEntityNodeKey intervalVariablesKey = null;
			ExportEntityBase intervalVariables = null;
			// When this is null, interval variable groups are dropped later, and the
			// system-variable branch below is only entered when intervals exist, so that node is
			// never read while null.
			if (includeUnusedIntervalVariableGroups || haveIntervalsForVariableGroups)
			{
				intervalVariablesKey = new ExportEntityNodeKey(
					IntervalVariableGroupRootEntityId, EntityType.Variable, VariableGroupCategory.Interval, true);
				intervalVariables = new ExportEntityBase
					(intervalVariablesKey, INTERVAL_VARIABLES_LABEL, (short)3);
			}

			//
			// regular variables
			//
			if (IsTypeIncluded(entitiesToInclude, EntityType.Variable))
            {
				ICollection variableGroups = SelectNormalVariableEntityGroups(customerId,
				    projectValue.ProjectId, includeOnlyExportableVariables, false);

				SplitVariablesIntoNodesAndAddIntervals(variableGroups,
					subjectVariables, projectVariables, intervalVariables, intervals, useOutputIntervals, includeUnusedIntervalVariableGroups);
			}

			//
			// SYSTEM/SPECIAL variables
			//
			if (IsTypeIncluded(entitiesToInclude, EntityType.SystemVariable))
			{
				ExportEntityBase universalSystemVariables = SystemVariableManager.SelectSystemEntityGroup(
						SystemVariableGroupEnum.UniversalSubjectVariables, true);
				subjectVariables.Children.Add(universalSystemVariables);

				ExportEntityBase projectSystemVariables = SystemVariableManager.SelectSystemEntityGroup(
						SystemVariableGroupEnum.ProjectSubjectVariables, projectValue.UseRandomization);
				projectVariables.Children.Add(projectSystemVariables);

				if (haveIntervalsForVariableGroups)
				{
						ExportEntityBase encounterSystemVariables ;
						// If every interval is non-fixed, a reduced set of system encounter
						// variables is used. AddIntervalsToSystemVariables filters them again for
						// each interval.
						if (HaveAtLeastOneFixedInterval(intervals))
						{
							encounterSystemVariables = SystemVariableManager.SelectSystemEntityGroup(
								SystemVariableGroupEnum.IntervalVariables, true);
						}
						else
						{
							encounterSystemVariables = SystemVariableManager.SelectSystemEncounterEntityGroupForNonFixedIntervals();
						}
					AddIntervalsToSystemVariables(encounterSystemVariables, intervals);
					intervalVariables.Children.Add(encounterSystemVariables);
				}
			}

			// Sorting happens after the system groups are added, so they are placed by display
			// order among the regular groups and not appended at the end.
			subjectVariables.Children.Sort();
			projectVariables.Children.Sort();
			if (intervalVariables != null)
			{
				intervalVariables.Children.Sort();
			}

			//
			// Create the root Variable node and put in the children
			//
			key = new ExportEntityNodeKey(VariablesRootEntityId,
				EntityType.Variable, VariableGroupCategory.Date, true);
			ExportEntityBase root = new ExportEntityBase(key, "Variables", (short)1);
			root.Children.Add(subjectVariables);
			root.Children.Add(projectVariables);

			if (intervalVariables != null)
			{
			    root.Children.Add(intervalVariables);
			}

			return root;
		}

        private static ExportEntityBase SelectVariableEntityGroupsForProjectSetup(int customerId,
            int projectId, DataView intervals)
		{
			ExportEntityNodeKey key;

			// this will hold the top-level of the universal subject variable stuff
			key = new ExportEntityNodeKey(
				SubjectVariableGroupRootEntityId, EntityType.Variable, VariableGroupCategory.Universal, true);
			ExportEntityBase subjectVariables = new ExportEntityBase
				(key, UNIVERSAL_SUBJECT_VARIABLES_LABEL, (short)1);

			// this will hold the top-level of the project subject variable stuff
			key = new ExportEntityNodeKey(
				ProjectVariableGroupRootEntityId, EntityType.Variable, VariableGroupCategory.Subject, true);
			ExportEntityBase projectVariables = new ExportEntityBase
				(key, PROJECT_SUBJECT_VARIABLES_LABEL, (short)2);

			// this will hold the top-level of interval variable stuff
			ExportEntityNodeKey intervalVariablesKey = null;
			ExportEntityBase intervalVariables = null;

			intervalVariablesKey = new ExportEntityNodeKey(
				IntervalVariableGroupRootEntityId, EntityType.Variable, VariableGroupCategory.Interval, true);
			intervalVariables = new ExportEntityBase
				(intervalVariablesKey, INTERVAL_VARIABLES_LABEL, (short)3);

			// Exportable filtering is turned off and unused interval groups are kept, so setup
			// sees every group even when it has no intervals.
			ICollection variableGroups = SelectNormalVariableEntityGroups(customerId, projectId, false, true);
			SplitVariablesIntoNodesAndAddIntervals(variableGroups,
					subjectVariables, projectVariables, intervalVariables, intervals, false, true);

			subjectVariables.Children.Sort();
			projectVariables.Children.Sort();
			if (intervalVariables != null)
			{
				intervalVariables.Children.Sort();
			}

			//
			// Create the root Variable node and put in the children
			//
			key = new ExportEntityNodeKey(VariablesRootEntityId,
				EntityType.Variable, VariableGroupCategory.Date, true);
			ExportEntityBase root = new ExportEntityBase(key, "Variables", (short)1);
			root.Children.Add(subjectVariables);
			root.Children.Add(projectVariables);

			if (intervalVariables != null)
			{
				root.Children.Add(intervalVariables);
			}

			return root;
		}
		
		private static bool IsTypeIncluded(EntityType entitiesToInclude, EntityType type)
		{
			// This is a bitwise flag test, so a request may combine several EntityType values. A
			// result of 0 means the type is not included.
			return (((entitiesToInclude & type) > 0) ? true : false);
		}


        private static ICollection SelectNormalVariableEntityGroups(
			int customerId,
			int projectId,
			bool includeOnlyExportableVariables,
            bool forProjectSetup)
		{
			//
			// this will all go into the VariableGroups/subject_variables+project_variables+interval_variables (all the different types)
			// 
			
			IDictionary variableGroupsById = VariableGroupDAO.GetAllVariableGroupsForProjectAsEntityGroup(customerId, projectId, forProjectSetup);

			//index all variables by their variable group
			IList variables = 
				VariableDAO.GetAllVariablesForProjectAsEntity(customerId, projectId, includeOnlyExportableVariables, forProjectSetup);
			
			AddVariableEntitiesToGroups(variableGroupsById, variables);
			return variableGroupsById.Values;
		}

		/// <summary>
		/// Add the variable export-entities to the export tree structure.  Sort by global display order at the category level, but do the variables
		/// at the variable group by display order.
		/// </summary>
		/// <param name="variableGroups"></param>
		/// <param name="universalGroups"></param>
		/// <param name="subjectGroups"></param>
		/// <param name="intervalGroups"></param>
		/// <param name="intervals"></param>
		/// <param name="useOutputIntervals"></param>
		private static void SplitVariablesIntoNodesAndAddIntervals(
			ICollection variableGroups,
			ExportEntityBase universalGroups,
			ExportEntityBase subjectGroups,
			ExportEntityBase intervalGroups,
			DataView intervals,
			bool useOutputIntervals,
            bool includeUnusedIntervalVariableGroups)
		{
			foreach (ExportEntityBase varGroup in variableGroups)
			{
				// An empty universal group is skipped, while empty subject and interval groups are
				// kept.
				if ((varGroup.Children.Count != 0) || (varGroup.Category != VariableGroupCategory.Universal))
				{
					// sort the children before splitting, at the top category level
					varGroup.Children.Sort();

					// put the variable group back out on the right export list
					// start with the universal variables (most variables will be in this category), so order matters
					if (varGroup.Category == VariableGroupCategory.Universal)
					{
						universalGroups.Children.Add(varGroup);
					}
					else if (varGroup.Category == VariableGroupCategory.Subject)
					{
						subjectGroups.Children.Add(varGroup);
					}
					else if (intervalGroups != null && varGroup.Category == VariableGroupCategory.Interval)
					{
						// This is called before the group is added, so child interval nodes are
						// created even for groups that are dropped afterwards.
						bool intervalsFoundForVars = AddIntervalsToVariables(varGroup, intervals, useOutputIntervals);

                        if (intervalsFoundForVars || includeUnusedIntervalVariableGroups)
						{
							intervalGroups.Children.Add(varGroup);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Splits by interval for both the encounter and the output interval version of the links.
		/// </summary>
		/// <returns>True if intervals were applied.</returns>
		private static bool AddIntervalsToVariables(ExportEntityBase group, DataView intervals, bool useOutputIntervals)
		{
			// With output intervals, every group shares the rows keyed -1. Otherwise a group only
			// gets rows keyed by its own id.
			int intervalSelector = useOutputIntervals ? VariableGroupIdForAllIntervals : group.EntityId;
			DataRowView[] selectedIntervals = intervals.FindRows(intervalSelector);

			// Returning early here leaves the variables without interval children, and the caller
			// then drops the group unless unused groups are wanted.
			if (selectedIntervals.Length == 0)
			{
				return false;
			}

			// The order counts across every variable in the group, not per variable.
			short displayOrder = 0;
			foreach (VariableExportEntity variable in group.Children)
			{
				foreach (DataRowView outputIntervalRow in selectedIntervals)
				{
					int outputIntervalId = (int)outputIntervalRow["IntervalId"];
					string outputIntervalName = (string)outputIntervalRow["IntervalName"];
					bool isIntervalFixed = (bool)outputIntervalRow["IsIntervalFixed"];


					VariableExportEntity newVariable = new VariableExportEntity(variable, outputIntervalId, isIntervalFixed, outputIntervalName, displayOrder++, true);

						variable.Children.Add(newVariable);
				}
			}
			return true;
		}

		private static void AddIntervalsToSystemVariables(ExportEntityBase group, DataView intervals)
		{
			// VariableGroupId in this instance means output interval
			DataRowView[] outputIntervals = intervals.FindRows(VariableGroupIdForAllIntervals);

			short displayOrder = 0;
			foreach (SystemVariableExportEntity variable in group.Children)
			{
				foreach (DataRowView outputIntervalRow in outputIntervals)
				{
					int outputIntervalId = (int)outputIntervalRow["IntervalId"];
					string outputIntervalName = (string)outputIntervalRow["IntervalName"];
					bool isIntervalFixed = (bool)outputIntervalRow["IsIntervalFixed"];

					//don't export system variables that are not intended for non-fixed schedules.
					if (isIntervalFixed || SystemVariableManager.ENCOUNTER_VARIABLES_FOR_NONFIXED_INTERVALS.Contains(variable.VariableId))
					{
						SystemVariableExportEntity newSystemVariable = new SystemVariableExportEntity(variable, outputIntervalId, isIntervalFixed, outputIntervalName, displayOrder++);

						variable.Children.Add(newSystemVariable);
					}
				}
			}
		}
		
		/// <summary>
		/// Adds the variable export-entities to the variable group export-entities,
		/// if applicable.
		/// </summary>
		private static void AddVariableEntitiesToGroups(IDictionary variableGroups, IList variables)
		{
			//add the variable entities to the correct variable group
			foreach (VariableExportEntity variable in variables)
			{
				int variableGroupId = variable.VariableGroupEntityId;
				// The lookup uses a boxed int key, so the dictionary's keys must be int ids for it
				// to match.
				ExportEntityBase variableGroup = (ExportEntityBase)variableGroups[variableGroupId];
				// A variable whose group is not loaded stops the whole tree build instead of being
				// skipped.
				if (variableGroup == null)
				{
					string message = String.Format("Found variable ({0}) with no correspond VariableGroup (id = {1})", variable.DisplayName, variable.VariableGroupEntityId);
						throw new CymeVikException(ExceptionErrorType.InvalidData, message);
				}

                variableGroup.Children.Add(variable);
			}
		}
		

		private static bool HaveAtLeastOneFixedInterval(DataView intervals)
		{
			foreach (DataRowView outputIntervalRow in intervals)
			{
				bool isIntervalFixed = (bool)outputIntervalRow["IsIntervalFixed"];
				if (isIntervalFixed)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Protect from accidental instantiation.
		/// </summary>
		private ExportEntityManager()
		{
		}
	}
}
