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
    }
}
