/*
 * Backs a preview page that shows a variable group's data entry panel. Page_Load first looks for a
 * panel item provider already held in the session data cache, and reads the render mode from the
 * request. Only when no provider is cached does it load the group named by the request's EntityId
 * and wrap it in a preview provider. The page then data-binds, so markup expressions can read
 * Provider, RenderMode, RunDependencies and the cached Subject, Encounter and ProjectValue.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Variables;
using CymeVik.Core.Value;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Core.CachedData;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Core;
using CymeVik.Common.Core.DataTypes;

namespace CymeVik.Web.App.VariableGroups
{

    public partial class VariableGroupsDataEntryPreviewPage : System.Web.UI.Page
    {
        #region Methods

        protected void Page_Load(object sender, EventArgs e)
        {
            // A provider cached under this key takes priority, and the variable group is then
            // never loaded here.
            Provider = DataCache.GetCachedObject<IVariablePanelItemProvider>("VariablePanelPreviewAdapter");

            ContextManager context = ContextManager.Current;

            var parameters = context.RequestParameters;

            // When the request has no RenderMode, the panel renders in Normal mode.
            RenderMode = parameters.Get<DataEntryPanelRenderMode>("RenderMode", DataEntryPanelRenderMode.Normal);

            if (Provider == null)
            {
                IDictionary globalParameters = context.GetGlobalParameters();

                // The loader below gets the group's identity from this entry, taken from the
                // request's EntityId.
                globalParameters.Add("VariableGroupIdentity", parameters.Get<int?>("EntityId"));

                // A separate cache instance carries the extra identity parameter, so the session
                // cache's parameters are left unchanged.
                DataCache individualDataCache = new DataCache();
                individualDataCache.Parameters = globalParameters;

                _variableGroup =
                    individualDataCache.GetCachedObject<int, Identity, VariableGroup>(
                        VariableGroupsDataLoaders.GetVariableGroup, true);

                Provider = new PreviewVariablePanelItemProvider(_variableGroup);
            }

            // This must run last, after Provider is set, because binding expressions read it.
            DataBind();
        }

        #endregion

        #region Fields (2)

        /// <summary>
        /// This stays null when a provider was already cached, so VariableGroup returns null in
        /// that case.
        /// </summary>
        private VariableGroup _variableGroup;

        protected HtmlLink SmallCss;
        protected HtmlLink MediumCss;
        protected HtmlLink LargeCss;
        protected HtmlForm form1;
        protected DataEntryPanel VariableGroupPanel;

        #endregion

        #region Properties (7)

        public IVariablePanelItemProvider Provider { get; set; }

        #region CachedData

        public ProjectValue ProjectValue
        {
            get { return DataCache.GetCachedObject<ProjectValue>("ProjectValue"); }
        }

        public DataEntryPanelRenderMode RenderMode { get; set; }

        #endregion

        #region Managers

        public DataCache DataCache
        {
            get { return SessionManager.DataCache; }
        }

        #endregion

        public bool RunDependencies
        {
            get
            {
                string value = Request["RunDependencies"];
                // An absent parameter counts as true, and only "false" in any letter case turns
                // dependencies off. For example, "False" gives false, while "0" or "no" gives
                // true.
                return value == null || value.ToLower() != "false";
            }
        }

        #region CachedData

        #region ApplicationData

        public VariableGroup VariableGroup
        {
            get { return _variableGroup; }
        }

        #endregion

        #region SubjectsNS

        public Subject Subject
        {
            get { return DataCache.GetCachedObject<Subject>("Subject"); }
        }

        #endregion

        #region IntervalsNS

        public Encounter Encounter
        {
            get { return DataCache.GetCachedObject<Encounter>("Encounter"); }
        }

        #endregion

        #endregion

        #region Managers

        protected SessionManager SessionManager
        {
            get { return ContextManager.Current.SessionManager; }
        }

        #endregion

        #endregion
    }
}
