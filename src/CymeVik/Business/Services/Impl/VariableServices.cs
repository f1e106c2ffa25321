/*
 * Exposes variable lookups that each delegate to a DAO; only GetVariable adds logic, loading a
 * variable definition and then the one kind of detail data its type uses.
 */
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.VariableGroups;
using CymeVik.Data.Core;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Data.Dao.DataEntry;
using CymeVik.Business.VariableGroups;

namespace CymeVik.Business.Services.Impl
{
	public class VariableServices : IVariableServices
	{
		public List<IVariableExt> GetAllCurrentVariablesForProject(int projectId)
		{
			return VariableDAO.GetAllCurrentVariablesForProject(projectId);
		}

		public List<IVariableExt> GetAllCurrentVariablesForVariableGroup(int projectId, int variableGroupId, bool subjectSearchOnly = false)
		{
			// The third argument is always true here; callers choose only subjectSearchOnly.
			return VariableDAO.GetAllCurrentVariablesForVariableGroup(projectId, variableGroupId, true, subjectSearchOnly);
		}

		public string GetSpecialVariableCode(int customerId, int? projectId, SpecialVariableType specialVariableType)
		{
			return CymeVik.Data.Dao.VariableDAO.GetSpecialVariableCode(customerId, projectId, specialVariableType);
		}

		public VariableGroupGlobalIds GetUniversalVariableGroupGlobalIds(int customerId, VariableGroupCategory category, string variableCode)
		{
			return VariableDAO.GetUniversalVariableGroupGlobalIds(customerId, category, variableCode);
		}

		public VariableGroupCategory GetVariableGroupCategory(int variableId, SqlContext context)
		{
			return VariableDAO.GetVariableGroupCategory(variableId, context);
		}

		public VariableType GetVariableType(int variableId, SqlContext context)
		{
			return VariableDAO.GetVariableType(variableId, context);
		}

		public DataEntryVariableDefinition GetVariable(int variableId, int? revision = null, SqlContext context = null)
		{
			// Wraps the caller's context, or works alone when none is given, so all three reads go
			// through one context.
			using (var ctx = new SqlContext(context))
			{
				var variable = DataEntryVariableDAO.GetVariable(variableId, revision, ctx);
				// Numeric variables get missing values and categorical ones get pick lists; any
				// other type is returned with neither loaded by this method.
				if (variable.VariableType == VariableType.Numeric)
					variable.MissingValues = DataEntryVariableMissingValueDAO.GetMissingValuesForVariable(variableId, revision, ctx);
				else if (variable.VariableType.IsCategorical())
					variable.PickLists = DataEntryVariablePickListDAO.GetPickListsForVariable(variableId, revision, ctx);
				return variable;
			}
		}
	}
}
