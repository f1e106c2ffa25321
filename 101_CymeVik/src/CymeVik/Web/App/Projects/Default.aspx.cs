/*
 * Backs the project list page. Project rows come from a DataCache loader, and
 * GetDataCacheParameters supplies its parameters, adding a licence flag. A delete goes to the
 * store first, then the same cached table is edited in place and the list rebound, so the page
 * does not reload the data. Afterwards the session's authorization projects are reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Core;
using CymeVik.Core.Caches;
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Utils;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.App.Projects
{
    public partial class Default : BasePage
    {
        public List<ProjectDataSet.ProjectRow> GetData_Projects()
        {
            return DataCache.GetCachedObject<int, bool, ProjectDataSet.ProjectDataTable>(
                ProjectDataLoaders.ProjectList).ToList();
        }

        protected bool CanCreateNewProjects
        {
            get
            {
                // True when the cached project list is non-empty or the customer has at least one
                // site. For example, zero projects and two sites still gives true.
                bool hasFullAccessOnSite = GetData_Projects().Count != 0 || CymeVik.Business.Sites.SiteManager.SelectListData(CustomerId).Count != 0;
                return hasFullAccessOnSite;
            }
        }

        protected override IDictionary GetDataCacheParameters()
        {
            var globalParameters = ContextManager.Current.GetGlobalParameters();

            var customer = CustomerCache.GetValue(CustomerId);
            // Any licence object on the customer counts; its contents are not checked.
            bool isUnlimitedSubjects = customer.CustomerLicense != null;
            globalParameters.Add("isUnlimitedSubjects", isUnlimitedSubjects);
            
            return globalParameters;
        }

        protected void Project_DeleteItem(int entityId, object sender, EventArgs e)
        {
            // The database delete runs before the cache edit, so a failing delete throws before
            // the cached rows change.
            ProjectManager.Delete(entityId);
            var data = DataCache.GetCachedObject<int, bool, ProjectDataSet.ProjectDataTable>(
                ProjectDataLoaders.ProjectList);

            // Removing the row from the cached table and accepting changes lets ReDataBind show
            // the shorter list without a new query.
            DataSetUtils.DeleteRowAndAcceptChanges(data, "ProjectId", entityId);
            ProjectList.ReDataBind();

            this.SessionManager.AuthorizationContext.ResetProjectsFromDatabase();
        }
    }
}
