/*
 * Returns the current missing values for a project by passing the call to VariableMissingValueDAO,
 * with no filtering of its own.
 */
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.VariableGroups;
using CymeVik.Business.Variables;

namespace CymeVik.Business.Managers
{
    public static class VariableMissingValueManager
    {
        public static List<IMissingValue> GetAllCurrentMissingValuesForProject(int projectId)
        {
            return VariableMissingValueDAO.GetAllCurrentMissingValuesForProject(projectId);
        }


    }
}
