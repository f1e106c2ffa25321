/*
 * Defines the enum keys for the session cache.
 */
namespace CymeVik.Business.Services
{
	public enum SessionCacheKey
	{
		/// <summary>
		/// Members take implicit values from 0 in declared order, so inserting or reordering a
		/// member changes the number of every later key.
		/// </summary>
		AuthorizationContext,
			CustomPortalLoginResult,
			EncounterReports,
			EncounterSchedule,
			Filters,
			LoginResult,
			MetaData,
			PortalName,
			PortalPagePath,
			PortalParentPageOptions,
			ProjectValue,
			ProjectReports,
			Report,
			SubjectReport,
			Subject,
			User,
			VariableGroupName,
			ProjectValues,

	}
}
