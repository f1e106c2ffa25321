using System.Collections.Generic;
using CymeVik.Business.Data.Dao.VariableGroups;
using CymeVik.Common.Core.Entities;
using MetaData = CymeVik.Business.Variables;


namespace CymeVik.Business.Managers
{
	/// <summary>
	/// Interface for calling business layer of CymeVik.NET, regarding Variables
	/// </summary>
	public static class VariableManager
	{
		/// <summary>
		/// Get all the current variables for the project.  This excludes old versions, variables that are specific
		/// to other projects etc.
		/// </summary>
		/// <param name="projectId">the project from which to retrieve the variables</param>
		/// <returns></returns>
		public static List<MetaData.IVariableExt> GetAllCurrentVariablesForProject(int projectId) =>
			VariableDAO.GetAllCurrentVariablesForProject(projectId);

		/// <summary>
		/// Get a list of all the current universal subject variables for a project.  This excludes old versions, subject specific
		/// variables etc.  If it is associated with a variable group that is not current, this does not count.  This is used
		/// in the context of the old core variables
		/// </summary>
		/// <param name="customerId"></param>
		/// <param name="projectId">the project from which to retrieve the variables</param>
		/// <returns></returns>
		public static List<MetaData.IVariable> GetUniversalSubjectVariables(int customerId, int projectId) =>
			VariableDAO.GetUniversalSubjectVariables(customerId, projectId, true);

		/// <summary>
		/// Get a list of items that this variable is a component of (e.g. equation variable group, data view).  
		/// Results are from the live data only, and will not include things from a project that has since been deleted.
		/// </summary>
		/// <param name="variableId">the variable of interest</param>
		/// <returns></returns>
		public static IList<UsingEntityWithParent> GetUniversalSubjectVariableWhereUsed(int variableId) =>
			VariableDAO.GetUniversalSubjectVariableWhereUsed(variableId);
	}
}
