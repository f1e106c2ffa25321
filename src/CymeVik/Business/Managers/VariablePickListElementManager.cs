using System.Collections.Generic;
using CymeVik.Business.Data.Dao.VariableGroups;
using MetaData = CymeVik.Business.Variables;


namespace CymeVik.Business.Managers
{
	/// <summary>
	/// Interface for calling business layer of CymeVik.NET, regarding Variable Pick List Elements
	/// </summary>
	public static class VariablePickListElementManager
	{
		/// <summary>
		/// Get all the current variable pick list elements for the project.  This excludes old versions, variable pick list elements that are specific
		/// to other projects etc.
		/// </summary>
		/// <param name="projectId">the project from which to retrieve the variable pick list elements</param>
		/// <returns></returns>
		public static List<MetaData.IPickListElement> GetAllCurrentPickListsForProject(int projectId) =>
			VariablePickListElementDAO.GetAllCurrentPickListsForProject(projectId);
	}
}
