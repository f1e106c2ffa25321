/*
 * Exposes report data to scripts under three names: variableProvider wraps the report variables,
 * while ENCOUNTERS and MEDICATIONS are added as given.
 */
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Common.Scripting;

namespace CymeVik.Business.Reports
{
	public class SubjectReportVariables : ReportScriptVariables
	{
		public SubjectReportVariables( SubjectReportData data )
		{
			AddVariable( "variableProvider", new ReportVariableProvider( data.ReportVariables ) );
			AddVariable( "ENCOUNTERS", data.Encounters );
			AddVariable( "MEDICATIONS", data.Medications );
		}
	}
}
