using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.DataLoaders
{
    /// <summary>
    /// All project loaders for the presentation layer.
    /// </summary>
    public static class ProjectDataLoaders
    {
        #region ProjectList
        /// <summary>
        /// The project list function.
        /// </summary>
        public static Function<int, bool, ProjectDataSet.ProjectDataTable> ProjectList =
            new Function<int, bool, ProjectDataSet.ProjectDataTable>(ProjectManager.SelectListData);
        #endregion

        #region Project
        /// <summary>
        /// The project function.
        /// </summary>
        public static Function<int, int, int, Project> Project = new Function<int, int, int, Project>(ProjectManager.SelectData);
        #endregion

        #region ProjectUpdate
        /// <summary>
        /// The project setup function.
        /// </summary>
        public static Function<int, int, int, Project> ProjectUpdate = new Function<int, int, int, Project>(ProjectManager.SelectDataForProjectSetup);
        #endregion

        #region Expression
        /// <summary>
        /// The subject expression function.
        /// </summary>
        public static Function<int, int, int, VariableGroupSetExpression> Expression =
            new Function<int, int, int, VariableGroupSetExpression>(ProjectManager.SelectProjectSubjectExpression);
        #endregion

        #region AllProjectsForCopy
        /// <summary>
        /// The function for the projects with copyable variable groups.
        /// </summary>
        public static Function<int, int?, ProjectDataSet.ProjectDataTable> AllProjectsForCopy =
            new Function<int, int?, ProjectDataSet.ProjectDataTable>(ProjectManager.SelectProjectsWithCopyableVariableGroups);
        #endregion
    }
}
