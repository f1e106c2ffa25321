/*
 * Declares variable lookups: current variables for a project or a variable group, one definition
 * at an optional revision, a variable's group category and type, and universal global ids by
 * customer, category and code.
 */
using System.Collections.Generic;
using CymeVik.Business.VariableGroups;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
	public interface IVariableServices
	{
		List<IVariableExt> GetAllCurrentVariablesForProject(int projectId);

		List<IVariableExt> GetAllCurrentVariablesForVariableGroup(int projectId, int variableGroupId, bool subjectSearchOnly = false);

		/// <summary>
		/// revision and context both default to null, whereas the category and type lookups require
		/// a context argument.
		/// </summary>
		DataEntryVariableDefinition GetVariable(int variableId, int? revision = null, SqlContext context = null);

		VariableGroupCategory GetVariableGroupCategory(int variableId, SqlContext context);

		VariableType GetVariableType(int variableId, SqlContext context);

		VariableGroupGlobalIds GetUniversalVariableGroupGlobalIds(int customerId, VariableGroupCategory category, string variableCode);
	}
}
