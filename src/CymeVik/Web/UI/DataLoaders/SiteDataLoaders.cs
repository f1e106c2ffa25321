using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.DataLoaders
{
    /// <summary>
    /// Loads the sites of a project from one int.
    /// </summary>
    public static class SiteDataLoaders
    {
        public static Function<int, ProjectSiteDataSet.ProjectSiteDataTable> ListForProject = new Function<int, ProjectSiteDataSet.ProjectSiteDataTable>(
            ProjectManager.SelectProjectSites
        );

        /// <summary>
        /// The customer's sites; a null projectId lists every site of the customer.
        /// </summary>
        public static Function<int, int?, SiteDataSet.SiteTableDataTable> SiteList = new Function<int, int?, SiteDataSet.SiteTableDataTable>(
            Business.Sites.SiteManager.SelectListDataForProject
        );
    }
}
