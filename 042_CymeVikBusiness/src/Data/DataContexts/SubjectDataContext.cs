/*
 * Gives LINQ to SQL access to subject-related tables and to two database functions: a scalar role
 * check and a table-valued list of subjects due. Both constructors pass a SqlConnection and one
 * attribute-based mapping source to DataContext. The table properties and function wrappers then
 * build queries that run on that connection.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using CymeVik.Business.Intervals;
using CymeVik.Business.Projects;
using CymeVik.Business.Security;
using CymeVik.Business.Subjects;
using CymeVik.Data.Core;


namespace CymeVik.Business.Data.DataContexts
{   
	public class SubjectDataContext : System.Data.Linq.DataContext 
	{
		/// <summary>
		/// Static, so it is built once and reused by every instance of this context, and the
		/// attribute mapping is read from the entity types once rather than per context.
		/// </summary>
		private static readonly MappingSource _sharedMappingSource = new AttributeMappingSource();

		#region Scalar Functions (INT)
		[Function(Name = "dbo.DoesUserHaveProjectSiteLevelRole", IsComposable = true)]
		[return: Parameter(DbType="INT")]
		public int DoesUserHaveProjectSiteLevelRole([Parameter(Name="UserId", DbType="INT")] int userId, [Parameter(Name="RoleId", DbType="INT")] System.Nullable<int> roleId, [Parameter(Name="ProjectId", DbType="INT")] int projectId, [Parameter(Name="SiteId", DbType="INT")] System.Nullable<int> siteId)
		{
			// GetCurrentMethod hands the Function and Parameter attributes above to LINQ to SQL,
			// which calls dbo.DoesUserHaveProjectSiteLevelRole with the arguments in this order.
			// ReturnValue is unboxed to int, so the function must return a non-null value.
			return ((int)(this.ExecuteMethodCall(this,((MethodInfo)(MethodInfo)(MethodBase.GetCurrentMethod())),userId,roleId,projectId,siteId).ReturnValue));
		}
		#endregion


		#region Table Valued Functions
		[Function(Name = "dbo.SubjectsDueTable", IsComposable = true)]
		public IQueryable<SubjectDueTableResult> SubjectsDueTable([Parameter(Name="UserId", DbType="INT")] int userId, [Parameter(Name="ProjectId", DbType="INT")] int projectId, [Parameter(Name = "RoleId", DbType = "INT")] int roleId, [Parameter(Name="IncludeOnlyEnrolledSubjects", DbType="TINYINT")] bool includeOnlyEnrolledSubjects, [Parameter(Name = "AreSubjectsScreened", DbType = "TINYINT")] bool areSubjectsScreened, [Parameter(Name="Today", DbType="DATETIME")] System.DateTime today)
		{
			// Returns a deferred query that runs only when enumerated. Because the function is
			// composable, further Where or OrderBy calls become part of the same SQL. The bool
			// flags are sent as TINYINT parameters.
			return this.CreateMethodCallQuery<SubjectDueTableResult>(this, ((MethodInfo)(MethodInfo)(MethodBase.GetCurrentMethod())), userId, projectId, roleId, includeOnlyEnrolledSubjects, areSubjectsScreened, today);
		}
		#endregion


		#region Ctor

		[System.Diagnostics.DebuggerNonUserCode()]
		public SubjectDataContext() :
				base(SqlConnectionFactory.Instance.Connection, _sharedMappingSource) {
		}
		
		/// <summary>
		/// Lets a caller supply its own connection, for example to run these queries alongside
		/// other work on that same connection.
		/// </summary>
		[System.Diagnostics.DebuggerNonUserCode()]
		public SubjectDataContext(SqlConnection connection) : 
				base(connection, _sharedMappingSource) {
		}
		
		#endregion

		#region Tables
		public Table<Interval> Interval 
		{
			get 
			{
				return this.GetTable<Interval>();
			}
		}
		public Table<Project> Project 
		{
			get 
			{
				return this.GetTable<Project>();
			}
		}
		public Table<Users> Users
		{
			get
			{
				return this.GetTable<Users>();
			}
		}

		public Table<NotificationLog> NotificationLog
		{
			get
			{
				return this.GetTable<NotificationLog>();
			}
		}

		public Table<NotificationLogArchive> NotificationLogArchive
		{
			get
			{
				return this.GetTable<NotificationLogArchive>();
			}
		}

		public Table<ProjectSubject> ProjectSubject
		{
			get
			{
				return this.GetTable<ProjectSubject>();
			}
		}

		public Table<Subject> Subject
		{
			get
			{
				return this.GetTable<Subject>();
			}
		}

		#endregion
	}
}
