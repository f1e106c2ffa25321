using CymeVik.Business.Pdf;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Common;
using CymeVik.Common.Scripting;

namespace CymeVik.Business.Reports
{
	/**
	 * Variable Container containing subject report data that can be accessed via a script.
	 */
	public class SubjectReportVariables : ReportScriptVariables
	{
        /// <summary>
        /// Exposes the report variables through a provider, plus the encounter and medication
        /// collections, to the script under fixed names.
        /// </summary>
        public SubjectReportVariables(SubjectReportData data)
        {
            AddVariable("variableProvider", new ReportVariableProvider(data.ReportVariables));
            AddVariable("ENCOUNTERS", data.Encounters);
            AddVariable("MEDICATIONS", data.Medications);
		}
	}
}
