/*
 * Gives LINQ to SQL access to the query-related tables (queries, their history, variables,
 * subjects, projects and intervals), sharing one attribute mapping source across all instances.
 * The parameterless constructor uses the connection from SqlConnectionFactory.Instance, while the
 * other takes a caller-supplied SqlConnection. The table properties return Table objects whose
 * queries run on that connection only when enumerated.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;
using CymeVik.Business.Intervals;
using CymeVik.Business.Projects;
using CymeVik.Business.Queries;
using CymeVik.Business.Subjects;
using CymeVik.Business.VariableGroups;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.DataContexts
{   
	public class QueryDataContext : System.Data.Linq.DataContext 
	{
		private static readonly MappingSource _sharedMappingSource = new AttributeMappingSource();

		#region Ctor

		[System.Diagnostics.DebuggerNonUserCode()]
		public QueryDataContext() :
				base(SqlConnectionFactory.Instance.Connection, _sharedMappingSource) {
		}
		
		[System.Diagnostics.DebuggerNonUserCode()]
		public QueryDataContext(SqlConnection connection) : 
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
		/// <summary>
		/// GetTable resolves the table from the Query entity's mapping attributes, so this property
		/// works only if that type is mapped.
		/// </summary>
		public Table<Query> Query 
		{
			get 
			{
				return this.GetTable<Query>();
			}
		}
		public Table<QueryHistory> QueryHistory 
		{
			get 
			{
				return this.GetTable<QueryHistory>();
			}
		}
		public Table<Subject> Subject 
		{
			get 
			{
				return this.GetTable<Subject>();
			}
		}
		public Table<Variable> Variable 
		{
			get 
			{
				return this.GetTable<Variable>();
			}
		}
		#endregion
	}
}
