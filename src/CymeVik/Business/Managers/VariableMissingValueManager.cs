using System.Collections.Generic;
using CymeVik.Business.Data.Dao.VariableGroups;
using MetaData = CymeVik.Business.Variables;


namespace CymeVik.Business.Managers
{
	/// <summary>
	/// Interface for calling business layer of CymeVik.NET, regarding Variable Missing Values
	/// </summary>
	public static class VariableMissingValueManager
	{
		/// <summary>
		/// Get all the current variable missing values for the project.  This excludes old versions, variable missing values that are specific
		/// to other projects etc.
		/// </summary>
		/// <param name="projectId">the project from which to retrieve the variable missing values</param>
		/// <returns></returns>
		public static List<MetaData.IMissingValue> GetAllCurrentMissingValuesForProject(int projectId) =>
			VariableMissingValueDAO.GetAllCurrentMissingValuesForProject(projectId);
	}
}
