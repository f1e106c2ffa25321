using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Sites;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.DataLoaders
{
    /// <summary>
    /// All site loaders for the presentation layer.
    /// </summary>
    public static class SiteDataLoaders
    {
        #region SiteList
        /// <summary>
        /// The site list function.
        /// </summary>
        public static Function<int, SiteDataSet.SiteTableDataTable> SiteList =
            new Function<int, SiteDataSet.SiteTableDataTable>(SiteManager.SelectListData);
        #endregion

        #region Site
        /// <summary>
        /// The site function.
        /// </summary>
        public static Function<int, int, Site> Site = new Function<int, int, Site>(SiteManager.SelectData);
        #endregion

        #region ListForProject

        /// <summary>
        /// The site list for project function.
        /// </summary>
        public static Function<int, ProjectSiteDataSet.ProjectSiteDataTable> ListForProject =
            new Function<int, ProjectSiteDataSet.ProjectSiteDataTable>(ProjectManager.SelectProjectSites);
        #endregion
    }
}
