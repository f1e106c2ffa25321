/*
 * Builds form printer links. Every method except the parameterless one starts from the inherited
 * ProjectParameterCollection and adds a render mode, a RunDependencies flag and the id of what to
 * print. Interval, project subject and variable group links use Form mode with RunDependencies
 * false. The encounter link uses Report mode with RunDependencies true.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Security;
using DataEntryPanelCore = CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class FormPrinterPageLink : PageLink
    {
        public FormPrinterPageLink(string url, string rootUrl) : base(url, rootUrl)
        {
        }

        public UrlCreator UrlCreator()
        {
            // An empty collection: no project, render mode or id is sent.
            return UrlCreator(new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters));
        }

        public UrlCreator IntervalUrlCreator(int intervalId)
        {
            var parameters = ProjectParameterCollection;
            parameters.Add("RenderMode", DataEntryPanelCore.DataEntryPanelRenderMode.Form);
            parameters.Add("IntervalId", intervalId);
            parameters.Add("RunDependencies", false);
            return UrlCreator(parameters);
        }

        public UrlCreator ProjectSubjectUrlCreator()
        {
            var parameters = ProjectParameterCollection;
            parameters.Add("RenderMode", DataEntryPanelCore.DataEntryPanelRenderMode.Form);
            // No id is sent here; PrintProjectSubjectForm set to true is what sets this request
            // apart from the others.
            parameters.Add("PrintProjectSubjectForm", true);
            parameters.Add("RunDependencies", false);
            return UrlCreator(parameters);
        }

        public UrlCreator VariableGroupUrlCreator(int variableGroupIdentity)
        {
            var parameters = ProjectParameterCollection;
            parameters.Add("RenderMode", DataEntryPanelCore.DataEntryPanelRenderMode.Form);
            parameters.Add("VariableGroupIdentity", variableGroupIdentity);
            parameters.Add("RunDependencies", false);
            return UrlCreator(parameters);
        }

        public UrlCreator EncounterUrlCreator(int encounterId)
        {
            var parameters = ProjectParameterCollection;
            // This is the only method here that uses Report mode and sets RunDependencies to true.
            parameters.Add("RenderMode", DataEntryPanelCore.DataEntryPanelRenderMode.Report);
            parameters.Add("RunDependencies", true);
            parameters.Add("EncounterId", encounterId);
            return UrlCreator(parameters);
        }
    }
}
