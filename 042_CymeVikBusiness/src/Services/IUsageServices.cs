/*
 * Declares one query returning a ProjectUsageSummary for a project id.
 */
using CymeVik.Business.Projects;

namespace CymeVik.Business.Services
{
	public interface IUsageServices
	{
		ProjectUsageSummary GetProjectSummary(int projectId);
	}
}
