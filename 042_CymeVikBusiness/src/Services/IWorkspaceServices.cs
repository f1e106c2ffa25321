/*
 * Declares one call that generates a CymeVikReport from a definition id using a supplied
 * processor.
 */
using CymeVik.Business.Reports;
using CymeVik.Business.Workspaces.Reports;

namespace CymeVik.Business.Services
{
	public interface IWorkspaceServices
	{
		CymeVikReport GenerateReport(int reportDefinitionId, IWorkspaceReportProcessor processor);
	}
}
