/*
 * Exposes a LINQ to SQL context over the project, user and workspace tables. It also wraps two
 * database functions that report whether a user holds a role on a project or on a project site.
 * Both constructors share one attribute mapping source. The connection comes from the caller or
 * from the shared connection factory.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Reflection;
using CymeVik.Business.Projects;
using CymeVik.Business.Security;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.ErrorHandling;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.DataContexts
{
    public class SecurityDataContext : DataContext
    {
        /// <summary>
        /// Static, so the attribute mapping is built once and reused by both constructors instead
        /// of being read again for each new context.
        /// </summary>
        private static readonly MappingSource _sharedMappingSource = new AttributeMappingSource();

        public Table<Project> Project
        {
            get { return GetTable<Project>(); }
        }

        public Table<Users> Users
        {
            get { return GetTable<Users>(); }
        }

        public Table<WorkspaceProject> WorkspaceProject
        {
            get { return GetTable<WorkspaceProject>(); }
        }

        public Table<WorkspaceUsers> WorkspaceUsers
        {
            get { return GetTable<WorkspaceUsers>(); }
        }

        /// <summary>
        /// Takes its connection from SqlConnectionFactory.Instance, so every context built this way
        /// uses whatever connection that factory hands out.
        /// </summary>
        [DebuggerNonUserCode]
        public SecurityDataContext()
            : base(SqlConnectionFactory.Instance.Connection, _sharedMappingSource)
        {
        }

        [DebuggerNonUserCode]
        public SecurityDataContext(SqlConnection connection)
            : base(connection, _sharedMappingSource)
        {
        }

        #region - Methods -

        [Function(Name = "dbo.DoesUserHaveProjectLevelRole", IsComposable = true)]
        [return: Parameter(DbType = "INT")]
        public int DoesUserHaveProjectLevelRole([Parameter(Name = "UserId", DbType = "INT")] int userId, [Parameter(Name = "RoleId", DbType = "INT")] int? roleId, [Parameter(Name = "ProjectId", DbType = "INT")] int projectId)
        {
            // LINQ to SQL reads this method's Function and Parameter attributes to build the call,
            // so the arguments must stay in the declared parameter order; a null roleId goes out
            // as a database NULL.
            var result = (IExecuteResult) ExecuteMethodCall(this, (MethodInfo)(MethodInfo.GetCurrentMethod()), userId, roleId, projectId);
            // The unboxing cast needs a non-null INT; a NULL return would throw here.
            return (int) result.ReturnValue;
        }

        [Function(Name = "dbo.DoesUserHaveProjectSiteLevelRole", IsComposable = true)]
        [return: Parameter(DbType = "INT")]
        public int DoesUserHaveProjectSiteLevelRole([Parameter(Name = "UserId", DbType = "INT")] int userId, [Parameter(Name = "RoleId", DbType = "INT")] int? roleId, [Parameter(Name = "ProjectId", DbType = "INT")] int projectId, [Parameter(Name = "SiteId", DbType = "INT")] int? siteId)
        {
            // Same call pattern, with the nullable siteId last to match its parameter position.
            var result = (IExecuteResult) ExecuteMethodCall(this, (MethodInfo)(MethodInfo.GetCurrentMethod()), userId, roleId, projectId, siteId);
            return (int) result.ReturnValue;
        }

        #endregion
    }
}
