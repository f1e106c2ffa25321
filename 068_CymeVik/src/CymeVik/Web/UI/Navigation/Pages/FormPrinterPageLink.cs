/*
 * Produces url creators for the form printer page. Most are built from the project parameter
 * collection plus a render mode, a run-dependencies flag and a target id or flag.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;
using CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore;

namespace CymeVik.Web.UI.Navigation.Pages
{
	public class FormPrinterPageLink : PageLink
	{
		public FormPrinterPageLink(string url, string rootUrl)
			: base(url, rootUrl)
		{
		}

		public UrlCreator UrlCreator()
		{
			// Starts from an empty collection rather than the project one, so no project
			// parameters are added here.
			return UrlCreator(new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters));
		}

		public UrlCreator IntervalUrlCreator(int intervalId)
		{
			ParameterCollection par = ProjectParameterCollection;
			par.Add("RenderMode", DataEntryPanelRenderMode.Form);
			par.Add("IntervalId", intervalId);
			par.Add("RunDependencies", false);

			return UrlCreator(par);
		}

		public UrlCreator ProjectSubjectUrlCreator()
		{
			ParameterCollection par = ProjectParameterCollection;
			par.Add("RenderMode", DataEntryPanelRenderMode.Form);
			par.Add("PrintProjectSubjectForm", true);
			par.Add("RunDependencies", false);

			return UrlCreator(par);
		}

		public UrlCreator VariableGroupUrlCreator(int variableGroupIdentity)
		{
			ParameterCollection par = ProjectParameterCollection;
			par.Add("RenderMode", DataEntryPanelRenderMode.Form);
			par.Add("VariableGroupIdentity", variableGroupIdentity);
			par.Add("RunDependencies", false);

			return UrlCreator(par);
		}

		/// <summary>
		/// Unlike the three form-mode helpers above, which set RunDependencies to false, the
		/// encounter link uses report mode with RunDependencies true.
		/// </summary>
		public UrlCreator EncounterUrlCreator(int encounterId)
		{
			ParameterCollection par = ProjectParameterCollection;
			par.Add("RenderMode", DataEntryPanelRenderMode.Report);
			par.Add("RunDependencies", true);
			par.Add("EncounterId", encounterId);

			return UrlCreator(par);
		}
	}
}
