/*
 * Exposes project, user, subject, task and workspace tables through one LINQ to SQL context, and
 * maps the database function dbo.DoesUserHaveProjectSiteLevelRole as a callable method. All
 * instances share a single attribute-based mapping source. The parameterless constructor takes its
 * connection from SqlConnectionFactory.Instance, while the other constructor uses the connection
 * it is given.
 */
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Reflection;
using CymeVik.Business.Projects;
using CymeVik.Business.Security;
using CymeVik.Business.Subjects;
using CymeVik.Business.Tasks;
using CymeVik.Business.Workspaces;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.DataContexts
{
	public class TaskDataContext : DataContext
	{
        [System.Diagnostics.DebuggerNonUserCode()]
        public TaskDataContext() :
            base(SqlConnectionFactory.Instance.Connection, _sharedMappingSource)
        {
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        public TaskDataContext(SqlConnection connection) :
            base(connection, _sharedMappingSource)
        {
        }
        #region Member Variables
        /// <summary>
        /// This is static, so it exists before either constructor hands it to the base class.
        /// </summary>
        private static readonly MappingSource _sharedMappingSource = new AttributeMappingSource();
        #endregion

        #region Tables

        public Table<Project> Project
        {
            get { return GetTable<Project>(); }
        }

        /// <summary>
        /// Users and User are separate mapped types from the Security namespace, and each has its
        /// own table property.
        /// </summary>
        public Table<Security.Users> Users
        {
            get { return GetTable<Security.Users>(); }
        }

        public Table<ProjectSubject> ProjectSubject
        {
            get { return GetTable<ProjectSubject>(); }
        }

        public Table<Subject> Subject
        {
            get { return GetTable<Subject>(); }
        }

        public Table<Task> Task
        {
            get { return GetTable<Task>(); }
        }

        public Table<Workspace> Workspace
        {
            get { return GetTable<Workspace>(); }
        }

        public Table<Security.User> User
        {
            get { return GetTable<Security.User>(); }
        }

        public Table<UserProjectSiteRole> UserProjectSiteRole
        {
            get { return GetTable<UserProjectSiteRole>(); }
        }

        public Table<WorkspaceUser> WorkspaceUser
        {
            get { return GetTable<WorkspaceUser>(); }
        }
        #endregion

        #region Functions

		/// <summary>
		/// IsComposable lets this function appear inside LINQ queries, where it is translated into
		/// SQL; a direct call runs it as its own database call.
		/// </summary>
		[Function(Name="dbo.DoesUserHaveProjectSiteLevelRole", IsComposable=true)]
		[return: Parameter(DbType="INT")]
		public int DoesUserHaveProjectSiteLevelRole([Parameter(Name="UserId", DbType="INT")] int userId, [Parameter(Name="RoleId", DbType="INT")] System.Nullable<int> roleId, [Parameter(Name="ProjectId", DbType="INT")] int projectId, [Parameter(Name="SiteId", DbType="INT")] System.Nullable<int> siteId)
		{
			// ExecuteMethodCall reads the Function and Parameter attributes from this method's
			// MethodInfo to bind the four arguments, so the attribute names must match the
			// database function's parameters.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), userId, roleId, projectId, siteId);
			return ((int)(result.ReturnValue));
		}
		#endregion
  }
}
