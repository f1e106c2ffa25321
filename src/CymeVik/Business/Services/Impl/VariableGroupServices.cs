/*
 * Serves variable groups to callers, mostly by handing calls straight to DAO and manager classes.
 * The data-entry path, GetVariableGroupsForInterval and GetVariableGroupsForProject, funnels into
 * GetVariableGroups. That method runs four reads (groups, variables, missing values, pick lists)
 * on one SqlContext and composes them into group definitions after the context is closed. It may
 * then append built-in system groups. Interval lookups always restrict to current revisions and
 * active items.
 */
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.VariableGroups;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services.Utils;
using CymeVik.Business.VariableGroups;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Business.Data.Dao.DataEntry;
using VariableGroup = CymeVik.Business.Variables.VariableGroup;

namespace CymeVik.Business.Services.Impl
{
	public class VariableGroupServices : IVariableGroupServices
	{
		/// <summary>
		/// The project is read through the cache service and the group's current identity through
		/// the DAO before the manager copies it; the manager's return value is passed straight
		/// back.
		/// </summary>
		public int CopyVariableGroup(int userId, int customerId, int projectId, int variableGroupId)
		{
			var project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
			var identity = VariableGroupDAO.GetCurrentIdentity(variableGroupId);
			return VariableGroupManager.CopyVariableGroup(userId, customerId, project, identity);
		}

		/// <summary>
		/// Runs on the caller's SqlContext rather than opening its own.
		/// </summary>
		public bool DoesNameExist(int customerId, string name, SqlContext context)
		{
			return VariableGroupDAO.DoesNameExist(customerId, name, context);
		}

		public void Delete(int userId, int variableGroupId)
		{
			VariableGroupManager.DeleteAllRevisions(userId, variableGroupId);
		}

		public void Update(VariableGroup variableGroup)
		{
			VariableGroupManager.UpdateData(variableGroup);
		}

		public IList<IVariableGroup> GetAllForProject(int customerId, int projectId, bool forProjectSetup, bool isActiveOnly)
		{
			// Uses the class in CymeVik.Data.Dao, not the imported VariableGroupDAO that the other
			// methods call.
			return CymeVik.Data.Dao.VariableGroupDAO.GetAllProjectVariableGroups(customerId, projectId, forProjectSetup, isActiveOnly);
		}

		public string GetName(int variableGroupId)
		{
			return VariableGroupDAO.GetVariableGroupName(variableGroupId);
		}

		public IList<IVariableGroup> GetVariableGroupsWithSubjectSearchVariablesForProject(int projectId)
		{
			return VariableGroupDAO.GetVariableGroupsWithSubjectSearchVariablesForProject(projectId);
		}

		public System.DateTime? GetMaxLastUpdateDateForProject(int customerId, int projectId)
		{
			return DataEntryVariableGroupDAO.GetMaxLastUpdateDateForProject(customerId, projectId);
		}

		public IList<Common.Core.Entities.UsingEntityWithParent> GetWhereUsed(int projectId, int variableGroupId)
		{
			return CymeVik.Data.Dao.VariableGroupDAO.GetVariableGroupWhereUsed(projectId, variableGroupId);
		}

		public List<DataEntryVariableGroupDefinition> GetVariableGroupsForInterval(bool calledBySubject, int customerId, int projectId, int intervalId, bool includeSystemVariables)
		{
			// The two true arguments fix currentRevisionOnly and activeOnly, so an interval lookup
			// never returns older revisions or inactive items.
			return GetVariableGroups(calledBySubject, customerId, projectId, true, intervalId, true, includeSystemVariables);
		}

		public List<DataEntryVariableGroupDefinition> GetVariableGroupsForProject(bool calledBySubject, int customerId, int projectId, bool currentRevisionOnly, bool activeOnly, bool includeSystemVariables)
		{
			// A null interval id selects project scope, which also changes which system groups
			// AddSystemVariables appends.
			return GetVariableGroups(calledBySubject, customerId, projectId, currentRevisionOnly, null, activeOnly, includeSystemVariables);
		}

		static private List<DataEntryVariableGroupDefinition> GetVariableGroups(bool calledBySubject, int customerId, int projectId, bool currentRevisionOnly, int? intervalId, bool activeOnly, bool includeSystemVariables)
		{
			List<DataEntryVariableGroupDefinition> variableGroups;
			List<DataEntryVariableDefinition> variables;
			List<DataEntryVariableMissingValueDefinition> missingValues;
			List<DataEntryVariablePickListDefinition> pickLists;
			// All four reads share this one context, which is closed before composition begins.
			using (var context = new SqlContext())
			{
				variableGroups = DataEntryVariableGroupDAO.GetVariableGroups(customerId, projectId, currentRevisionOnly, intervalId, activeOnly, context);
				variables = DataEntryVariableDAO.GetVariables(customerId, projectId, currentRevisionOnly, intervalId, activeOnly, context);
				missingValues = DataEntryVariableMissingValueDAO.GetMissingValues(customerId, projectId, currentRevisionOnly, intervalId, activeOnly, context);
				pickLists = DataEntryVariablePickListDAO.GetPickLists(customerId, projectId, currentRevisionOnly, intervalId, activeOnly, context);
			}
			// Composition sees only the loaded lists; system groups are appended afterwards and so
			// take no part in it.
			DataEntryServiceUtils.ComposeVariableGroupDefinitions(variableGroups, variables, missingValues, pickLists);
			AddSystemVariables(includeSystemVariables, intervalId, variableGroups);
			return variableGroups;
		}

		/// <summary>
		/// Without an interval id it appends the Subject, ProjectSubject and Interval system groups
		/// in that order; with one it appends only the Interval group. Example:
		/// includeSystemVariables true with intervalId 7 adds one group, and with a null interval
		/// id adds three; includeSystemVariables false adds none.
		/// </summary>
		private static void AddSystemVariables(bool includeSystemVariables, int? intervalId, List<DataEntryVariableGroupDefinition> variableGroups)
		{
			if (!includeSystemVariables)
				return;
			if (!intervalId.HasValue)
			{
				variableGroups.Add(VariableGroupServicesUtils.GetSystemVariableGroup(VariableGroupCategory.Subject));
				variableGroups.Add(VariableGroupServicesUtils.GetSystemVariableGroup(VariableGroupCategory.ProjectSubject));
				variableGroups.Add(VariableGroupServicesUtils.GetSystemVariableGroup(VariableGroupCategory.Interval));
			}
			if (intervalId.HasValue)
				variableGroups.Add(VariableGroupServicesUtils.GetSystemVariableGroup(VariableGroupCategory.Interval));
		}
	}
}
