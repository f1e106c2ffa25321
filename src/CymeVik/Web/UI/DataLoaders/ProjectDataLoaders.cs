/*
 * Exposes project queries over ProjectManager as static Function objects. The type arguments list
 * the parameters first and the result last.
 */
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.DataLoaders
{
    public static class ProjectDataLoaders
    {
        public static Function<int, int, ProjectDataSet.ProjectDataTable> AllProjectsForCopy = new Function<int, int, ProjectDataSet.ProjectDataTable>(
            ProjectManager.SelectProjectsWithCopyableVariableGroups
        );

        /// <summary>
        /// Returns a variable group set expression rather than a project, from the manager's
        /// project subject expression query.
        /// </summary>
        public static Function<int, int, int, CymeVik.Business.Variables.VariableGroupSetExpression> Expression = new Function<int, int, int, CymeVik.Business.Variables.VariableGroupSetExpression>(
            ProjectManager.SelectProjectSubjectExpression
        );

        /// <summary>
        /// Project and ProjectUpdate share the same three-int signature but call different manager
        /// methods, SelectData and SelectDataForProjectSetup, so the caller picks which load runs
        /// by choosing the field.
        /// </summary>
        public static Function<int, int, int, Project> Project = new Function<int, int, int, Project>(
            ProjectManager.SelectData
        );

        public static Function<int, int, int, Project> ProjectUpdate = new Function<int, int, int, Project>(
            ProjectManager.SelectDataForProjectSetup
        );
        
        public static Function<int, int, bool, ProjectDataSet.ProjectDataTable> ProjectList = new Function<int, int, bool, ProjectDataSet.ProjectDataTable>(
            ProjectManager.SelectListData
        );
    }
}
