/*
 * Maps three SQL Server functions onto the workspace LINQ to SQL context, in a partial class whose
 * other part holds the constructors and tables. Two scalar functions return an int for user role
 * checks, and one table-valued function returns rows of integers. All three are composable, so
 * they can sit inside larger LINQ queries and be translated into SQL.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using CymeVik.Business.DataSets;
using CymeVik.Business.Documents;
using CymeVik.Data.Core;
using CymeVik.Business.Projects;
using CymeVik.Business.Security;
using CymeVik.Business.Tasks;
using CymeVik.Business.Workspaces;

namespace CymeVik.Business.Data.DataContexts
{
    public partial class WorkspaceDataContext
    {
        #region Functions

        [Function(Name = "dbo.DoesUserHaveProjectSiteLevelRole", IsComposable = true)]
        [return: Parameter(DbType = "INT")]
        public int DoesUserHaveProjectSiteLevelRole([Parameter(Name = "UserId", DbType = "INT")] int userId, [Parameter(Name = "RoleId", DbType = "INT")] int? roleId, [Parameter(Name = "ProjectId", DbType = "INT")] int? projectId, [Parameter(Name = "SiteId", DbType = "INT")] int? siteId)
        {
            // ExecuteMethodCall reads this method's Function and Parameter attributes through
            // GetCurrentMethod, so the arguments must stay in the same order as the parameter
            // list; null role, project or site ids go to SQL as NULL.
            return ((int)(this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), userId, roleId, projectId, siteId).ReturnValue));
        }

        [Function(Name = "dbo.DoesUserHaveProjectLevelRole", IsComposable = true)]
        [return: Parameter(DbType = "INT")]
        public int DoesUserHaveProjectLevelRole([Parameter(Name = "UserId", DbType = "INT")] int userId, [Parameter(Name = "RoleId", DbType = "INT")] int? roleId, [Parameter(Name = "ProjectId", DbType = "INT")] int projectId)
        {
            // Unlike the site-level check, projectId is a plain int here, so a project id is
            // always sent.
            return ((int)(this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), userId, roleId, projectId).ReturnValue));
        }

        [Function(Name = "dbo.ReportDefinitionProjectsUsed", IsComposable = true)]
        public IQueryable<global::CymeVik.Business.Data.Dao.Workspaces.ReportDefinitionDAO.IntegerResult> ReportDefinitionProjectsUsed([Parameter(Name = "WorkspaceId", DbType = "INT")] int workspaceId, [Parameter(Name = "ReportDefinitionId", DbType = "INT")] int reportDefinitionId)
        {
            // CreateMethodCallQuery builds a deferred query: nothing runs until it is enumerated,
            // and further LINQ operators are folded into the same SQL.
            return this.CreateMethodCallQuery<global::CymeVik.Business.Data.Dao.Workspaces.ReportDefinitionDAO.IntegerResult>(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), workspaceId, reportDefinitionId);
        }

        #endregion
    }
}
