/*
 * Copies variables from a chosen project into the VariableGroup being edited. The finder gets its
 * searcher from the data cache under the CopyVariable key. SetSearcherInCache builds a searcher
 * only when that key is absent, so a project change must remove the entry first, rebuild it and
 * rebind. Adding an item loads the source variable with its child data and copies it into Entity.
 * Save does nothing here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using CymeVik.Business.App;
using CymeVik.Business.Data;
using CymeVik.Business.Projects;
using CymeVik.Business.Variables;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code.Controls.Events;
using CymeVik.Web.UI.Controls.Input.Clinical;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Managers;
using CymeVik.Web.UI.ViewData;
using CymeVik.Web.UI.DataLoaders;

namespace CymeVik.Web.App.Variables.Controls
{
    public partial class CopyVariables : UpdateEntityUserControl<VariableGroup>
    {
        protected Variables_Controls_Finder VariableFinder;

		public ProjectDataSet.ProjectDataTable Projects
		{
			get { return DataCache.GetCachedObject<int, int, ProjectDataSet.ProjectDataTable>(ProjectDataLoaders.AllProjectsForCopy); }
		}

        protected void Page_Load( object sender, EventArgs e )
        {
        }

        protected ISearcher VariableFinder_GetData()
        {
			// The first search uses the environment's project, and Value throws if that is null.
			SetSearcherInCache(Env.ProjectId.Value);
			return DataCache.GetCachedObject<int, int, bool, ISearcher>(SearcherDataLoaders.CopyVariable);
        }

		private void SetSearcherInCache(int projectId)
		{
			if (!DataCache.Contains(SearcherDataLoaders.CopyVariable))
			{
				// The source counts as privileged only when it is the control's own project. For
				// example, ProjectId 7 with projectId 7 gives true, and with projectId 12 gives
				// false.
				bool isSourcePrivileged = (ProjectId != null && ProjectId.Value == projectId);
				ISearcher searcher = ProjectSearcherManager.CopyVariableSearcher(CustomerId, projectId, isSourcePrivileged);
				DataCache.AddCachedObject(SearcherDataLoaders.CopyVariable, searcher);
			}

		}

        protected void VariableFinder_ItemAdded( object sender, Web.UI.App_Code.Controls.Events.VariableFinderItemEventArgs e )
        {
            Variable template = VariableManager.SelectCurrentWithChildData(SessionManager.AuthorizationContext.UserId, e.EntityId);
            Entity.CopyVariable(template, true);
        }

        public override void Save()
        {
        }

		protected void VariableFinder_ProjectChanged(object sender, EventArgs e)
		{
			// Without this removal SetSearcherInCache would keep the previous project's searcher.
			DataCache.Remove(SearcherDataLoaders.CopyVariable);
			SetSearcherInCache(VariableFinder.SelectedProjectId);
			VariableFinder.ReDataBind();
		}
    }
}
