/*
 * Reads variable metadata by forwarding to VariableDAO. GetVariable assembles a full
 * DataEntryVariableDefinition. It loads the variable and then adds missing values or pick lists
 * according to the variable's type, with all reads on one SqlContext built over the caller's
 * context.
 */
using CymeVik.Business.Data.Dao.DataEntry;
using CymeVik.Business.Data.Dao.VariableGroups;
using CymeVik.Business.Variables;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using System.Collections.Generic;

namespace CymeVik.Business.Services.Impl
{
	public class VariableServices : IVariableServices
	{
		public List<IVariableExt> GetAllCurrentVariablesForProject(int projectId)
		{
			return VariableDAO.GetAllCurrentVariablesForProject(projectId);
		}

		public List<IVariableExt> GetAllCurrentVariablesForVariableGroup(int projectId, int variableGroupId,
																		 bool subjectSearchOnly = false)
		{
			return VariableDAO.GetAllCurrentVariablesForVariableGroup(projectId, variableGroupId, true, subjectSearchOnly);
		}

		public VariableGroupGlobalIds GetUniversalVariableGroupGlobalIds(int customerId,
																		 VariableGroupCategory category,
																		 string variableCode)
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
			// The variable and its missing values or pick lists are read on this single local
			// context, at the same revision.
			using (var localContext = new SqlContext(context))
			{
				var variable = DataEntryVariableDAO.GetVariable(variableId, revision, localContext);
				// Numeric variables get MissingValues, and categorical variables get PickLists.
				// Any other type is returned without either. A null revision is passed through to
				// each DAO unchanged.
				if (variable.VariableType == VariableType.Numeric)
				{
					variable.MissingValues = DataEntryVariableMissingValueDAO.GetMissingValuesForVariable(variableId,
																										  revision,
																										  localContext);
				}
				else if (variable.VariableType.IsCategorical())
				{
					variable.PickLists = DataEntryVariablePickListDAO.GetPickListsForVariable(variableId, revision,
																							  localContext);
				}
				return variable;
			}
		}
	}
}
