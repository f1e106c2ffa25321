/*
 * A static facade that forwards variable-group lookups to VariableGroupDAO: a customer's universal
 * subject groups, and a group's name by identity.
 */
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.VariableGroups;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;

namespace CymeVik.Business.Managers
{
	public static class VariableGroupManager
	{
		public static List<IVariableGroup> GetUniversalSubjectVariableGroups(int customerId)
		{
			return VariableGroupDAO.GetUniversalSubjectVariableGroups(customerId);
		}

		public static string GetVariableGroupName(Identity variableGroupIdentity)
		{
			return VariableGroupDAO.GetVariableGroupName(variableGroupIdentity);
		}
	}
}
