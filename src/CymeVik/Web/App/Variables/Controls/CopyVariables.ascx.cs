/*
 * Lets the user copy variables from any offered project into the variable group being edited,
 * through a finder control. The finder's searcher is built per project and kept in the data cache.
 * VariableFinder_GetData makes sure one exists for the current project. A project change drops it,
 * builds one for the newly selected project and rebinds the finder. Each picked variable is copied
 * into the entity as soon as it is added, so Save has nothing to do.
 */
using System;
using CymeVik.Business.Managers;
using CymeVik.Business.Projects;
using CymeVik.Business.Variables;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code.Controls.Events;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;
using VariableManager = CymeVik.Business.Variables.VariableManager;

namespace CymeVik.Web.App.Variables.Controls
{
    public partial class CopyVariables : UpdateEntityUserControl<VariableGroup>
    {
        #region Shared properties
        public ProjectDataSet.ProjectDataTable Projects
        {
            get { return DataCache.GetCachedObject<int, int, ProjectDataSet.ProjectDataTable>(ProjectDataLoaders.AllProjectsForCopy); }
        }
        #endregion

        #region Page Events
        protected void Page_Load(object sender, EventArgs e)
        {
        }
        #endregion

        #region Sub Controls
        protected ISearcher VariableFinder_GetData()
        {
            SetSearcherInCache(ContextManager.Current.CurrentProjectId.Value);

            return DataCache.GetCachedObject<int, int, bool, ISearcher>(SearcherDataLoaders.CopyVariable);
        }

        private void SetSearcherInCache(int projectId)
        {
            // A searcher is only built when none is cached, which is why the project change
            // handler removes the entry first.
            if (!DataCache.Contains(SearcherDataLoaders.CopyVariable))
            {
                // Templates are included only when the searched project equals this control's
                // ProjectId; a null ProjectId gives false.
                bool showTemplate = ProjectId.HasValue && ProjectId.Value == projectId;
                ISearcher searcher = ProjectSearcherManager.CopyVariableSearcher(CustomerId, projectId, showTemplate);
                DataCache.AddCachedObject(SearcherDataLoaders.CopyVariable, searcher);
            }
        }

        protected void VariableFinder_ItemAdded(object sender, VariableFinderItemEventArgs e)
        {
            //Get the data
            Variable variable = VariableManager.SelectCurrentWithChildData(CymeVikPrincipal.Current.UserId, e.EntityId);

            //Copy it to our variable list.
            Entity.CopyVariable(variable, true);
        }

        public override void Save()
        {

        }

        protected void VariableFinder_ProjectChanged(object sender, EventArgs e)
        {
            DataCache.Remove(SearcherDataLoaders.CopyVariable);
            SetSearcherInCache(VariableFinder.SelectedProjectId);

            VariableFinder.ReDataBind();
        }
        #endregion
    }
}
