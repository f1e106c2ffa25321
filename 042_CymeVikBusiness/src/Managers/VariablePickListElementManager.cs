/*
 * Returns the current pick list elements for a project by passing the call to
 * VariablePickListElementDAO, with no filtering of its own.
 */
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.VariableGroups;
using CymeVik.Business.Variables;

namespace CymeVik.Business.Managers
{
    public static class VariablePickListElementManager
    {
        public static List<IPickListElement> GetAllCurrentPickListsForProject(int projectId)
        {
            return VariablePickListElementDAO.GetAllCurrentPickListsForProject(projectId);
        }

    }
}
