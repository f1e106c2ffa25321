/*
 * Declares variable group operations for a project: copy with suffix text, delete, update, and
 * look up a name. It also returns a latest update date that may be null, where-used entries, and
 * definitions filtered by interval or by project.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.VariableGroups;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Services
{
	public interface IVariableGroupServices
	{
		int CopyVariableGroup(int userId, int customerId, int projectId, int variableGroupId, string copySuffixText);

		void Delete(int userId, int variableGroupId);

		IList<IVariableGroup> GetAllForProject(int customerId, int projectId, bool forProjectSetup, bool isActiveOnly);

		DateTime? GetMaxLastUpdateDateForProject(int projectId);

		string GetName(int variableGroupId);

		List<DataEntryVariableGroupDefinition> GetVariableGroupsForInterval(int customerId, int projectId, int intervalId, bool includeSystemVariables, bool isForDoubleDataEntry);

		/// <summary>
		/// Unlike the interval query, this takes currentRevisionOnly and activeOnly and has no
		/// double-data-entry flag.
		/// </summary>
		List<DataEntryVariableGroupDefinition> GetVariableGroupsForProject(int customerId, int projectId, bool currentRevisionOnly, bool activeOnly, bool includeSystemVariables);

		IList<IVariableGroup> GetVariableGroupsWithSubjectSearchVariablesForProject(int projectId);

		IList<UsingEntityWithParent> GetWhereUsed(int projectId, int variableGroupId);

		void Update(VariableGroup variableGroup);
	}
}
