/*
 * Static pass-throughs to VariableDAO that return a project's universal subject variables for a
 * customer and the entities, with their parents, that use a given variable.
 */
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.VariableGroups;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Managers
{
    public static class VariableManager
    {
        public static List<IVariable> GetUniversalSubjectVariables(int customerId, int projectId)
        {
            return VariableDAO.GetUniversalSubjectVariables(customerId, projectId, true);
        }

        public static List<UsingEntityWithParent> GetUniversalSubjectVariableWhereUsed(int variableId)
        {
            return VariableDAO.GetUniversalSubjectVariableWhereUsed(variableId);
        }
    }
}
