using MetaData = CymeVik.Business.Variables;
using CymeVik.Business.Data.Dao.VariableGroups;
using System.Collections.Generic;
using CymeVik.Common.Core.DataTypes;


namespace CymeVik.Business.Managers
{
	/// <summary>
	/// Interface for calling business layer of CymeVik.NET, regarding VariableGroups
	/// </summary>
	public static class VariableGroupManager
	{
		/// <summary>
		/// Get a list of all the current universal subject variable groups for the specified customer.  
		/// This excludes old versions, subject specific variable groups etc.
		/// </summary>
		/// <param name="customerId"></param>
		/// <returns></returns>
		public static List<MetaData.IVariableGroup> GetUniversalSubjectVariableGroups(int customerId) =>
			VariableGroupDAO.GetUniversalSubjectVariableGroups(customerId);

		/// <summary>
		/// Get all the current variable groups for the project.  This excludes old versions, variable groups that are specific
		/// to other projects etc.
		/// </summary>
		/// <param name="projectId">the project from which to retrieve the variable groups</param>
		/// <returns></returns>
		public static List<MetaData.IVariableGroup> GetAllCurrentVariableGroupsForProject(int projectId) =>
			VariableGroupDAO.GetAllCurrentVariableGroupsForProject(projectId);

		/// <summary>
		/// Returns the variable group name corresponding the the given identity or null.
		/// It's public-facing because it is used by calculations to output error messages 
		/// </summary>
		/// <param name="variableGroupIdentity">id of a variable group</param>
		/// <returns>corresponding variable group name or null</returns>
		public static string GetVariableGroupName(Identity variableGroupIdentity) =>
			VariableGroupDAO.GetVariableGroupName(variableGroupIdentity);
	}
}
