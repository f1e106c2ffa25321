/*
 * Renders a preview of a variable group's data entry panel. On load it first looks in the session
 * data cache for a panel item provider. If none is cached, it builds a separate DataCache from the
 * global parameters plus the request's EntityId, loads the group through it and wraps the group in
 * a preview provider. The subject, encounter and project all come from the session cache, and the
 * render mode comes from the request, defaulting to Normal.
 */
using System;
using System.Web.UI.HtmlControls;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Core.Value;
using CymeVik.Web.UI;
using CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.CachedData;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Variables;

namespace CymeVik.Web.App.VariableGroups
{
    public class VariableGroupsDataEntryPreviewPage : System.Web.UI.Page
    {
        protected HtmlLink SmallCss;
        protected HtmlLink MediumCss;
        protected HtmlLink LargeCss;
        protected HtmlForm form1;
        protected DataEntryPanel VariableGroupPanel;

        public IVariablePanelItemProvider Provider { get; set; }

        public ProjectValue ProjectValue => DataCache.GetCachedObject<ProjectValue>("ProjectValue");
        public DataEntryPanelRenderMode RenderMode { get; set; }
        private VariableGroup _variableGroup;

        public DataCache DataCache => SessionManager.DataCache;

        public bool RunDependencies
        {
            // Only the text false, in any letter case, switches dependencies off. A missing
            // parameter or any other value gives true: FALSE gives false, while no gives true.
            get { return !string.Equals(Request["RunDependencies"], "false", StringComparison.OrdinalIgnoreCase); }
        }

        public VariableGroup VariableGroup
        {
            // This holds a value only when Page_Load had to build the provider itself; if a cached
            // provider was found, it stays null.
            get
            {
                return _variableGroup;
            }
        }


        public Business.SubjectsNS.Subject Subject
        {
            get
            {
                return DataCache.GetCachedObject<Business.SubjectsNS.Subject>("Subject");
            }
        }

        public Business.IntervalsNS.Encounter Encounter
        {
            get { return DataCache.GetCachedObject<Business.IntervalsNS.Encounter>("Encounter"); }
        }

        protected SessionManager SessionManager
        {
            get { return ContextManager.Current.SessionManager; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Provider =
                DataCache.GetCachedObject<IVariablePanelItemProvider>(
                    "VariablePanelPreviewAdapter");

            var context = ContextManager.Current;
            var requestParameters = context.RequestParameters;

            RenderMode = requestParameters.Get("RenderMode", DataEntryPanelRenderMode.Normal);
            if (Provider == null)
            {
                var globalParameters = context.GetGlobalParameters();
                // The identity goes into the dictionary that GetGlobalParameters returned, under
                // VariableGroupIdentity. If EntityId is absent, the value stored is null.
                globalParameters.Add("VariableGroupIdentity", requestParameters.Get<int?>("EntityId"));
                // A new DataCache carries these parameters, so the loader sees
                // VariableGroupIdentity without the session cache being touched.
                var cacheProvider = new DataCache { Parameters = globalParameters };
                _variableGroup = cacheProvider.GetCachedObject<int, Identity, VariableGroup>(
                    VariableGroupsDataLoaders.GetVariableGroup, true);
                Provider =
                    new PreviewVariablePanelItemProvider(_variableGroup);
            }

            // Binding runs only after Provider and RenderMode are set, so any binding expressions
            // on the page read the final values.
            DataBind();
        }
    }
}
