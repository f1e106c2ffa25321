/*
 * Exposes data sets, documents, intervals, projects, user roles, and the workspace, chart, data
 * view and report definitions as LINQ to SQL tables, and wraps two database functions. Table
 * properties fetch their tables through GetTable, with mapping read from attributes via one static
 * mapping source. ReportDefinitionPublish calls a stored procedure and copies its row version and
 * project list back through ref parameters. ReportDefinitionProjectsUsed returns a composable
 * query that runs only when enumerated. Connections come from SqlConnectionFactory.Instance or
 * from the caller.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using CymeVik.Business.DataSets;
using CymeVik.Business.Documents;
using CymeVik.Business.Intervals;
using CymeVik.Business.Projects;
using CymeVik.Business.Security;
using CymeVik.Business.Workspaces;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.DataContexts
{
	[Serializable]
	public class WorkspaceDataContext : DataContext
	{
		/// <summary>
		/// Static, so all instances share the attribute mapping instead of building it for each
		/// context.
		/// </summary>
		static readonly MappingSource _sharedMappingSource = new System.Data.Linq.Mapping.AttributeMappingSource();

		#region Constructors

		/// <summary>
		/// The default connection comes from the factory singleton.
		/// </summary>
		[DebuggerNonUserCode]
		public WorkspaceDataContext() : base(SqlConnectionFactory.Instance.Connection, _sharedMappingSource) { ; }

		/// <summary>
		/// Overload for running on a connection the caller already holds.
		/// </summary>
		[DebuggerNonUserCode]
		public WorkspaceDataContext(SqlConnection connection) : base(connection, _sharedMappingSource) { ; }

		#endregion

		#region Table Objects

		#region DataSets
		/// <summary>
		/// Uses the DataSet entity of the DataSets namespace.
		/// </summary>
		public Table<DataSets.DataSet> DataSet
		{
			get { return GetTable<DataSets.DataSet>(); }
		}

		public Table<DataSetInterval> DataSetInterval
		{
			get { return GetTable<DataSetInterval>(); }
		}

		public Table<DataSetOutputVariable> DataSetOutputVariable
		{
			get { return GetTable<DataSetOutputVariable>(); }
		}

		#endregion

		#region Documents

		public Table<Document> Document
		{
			get { return GetTable<Document>(); }
		}

		#endregion

		#region Intervals

		public Table<Interval> Interval
		{
			get { return GetTable<Interval>(); }
		}

		#endregion

		#region Projects

		public Table<Project> Project
		{
			get { return GetTable<Project>(); }
		}

		#endregion

		#region Security

		/// <summary>
		/// User from the Security namespace, as in the other contexts.
		/// </summary>
		public Table<Security.User> User
		{
			get { return GetTable<Security.User>(); }
		}

		public Table<UserProjectRole> UserProjectRole
		{
			get { return GetTable<UserProjectRole>(); }
		}

		public Table<UserProjectSiteRole> UserProjectSiteRole
		{
			get { return GetTable<UserProjectSiteRole>(); }
		}

		#endregion

		#region Workspaces

		public Table<AxisDefinition> AxisDefinition
		{
			get { return GetTable<AxisDefinition>(); }
		}

		public Table<ChartDefinition> ChartDefinition
		{
			get { return GetTable<ChartDefinition>(); }
		}

		public Table<ChartFrame> ChartFrame
		{
			get { return GetTable<ChartFrame>(); }
		}

		public Table<ChartDisplayProperties> ChartDisplayProperties
		{
			get { return GetTable<ChartDisplayProperties>(); }
		}

		public Table<ChartItemDefinition> ChartItemDefinition
		{
			get { return GetTable<ChartItemDefinition>(); }
		}

		public Table<ChartItemGroupDefinition> ChartItemGroupDefinition
		{
			get { return GetTable<ChartItemGroupDefinition>(); }
		}

		public Table<ChartItemGroupValue> ChartItemGroupValue
		{
			get { return GetTable<ChartItemGroupValue>(); }
		}

		public Table<ChartValueLabelsDefinition> ChartValueLabelsDefinition
		{
			get { return GetTable<ChartValueLabelsDefinition>(); }
		}

		public Table<DataViewDefinition> DataViewDefinition
		{
			get { return GetTable<DataViewDefinition>(); }
		}

		public Table<DataViewItemDefinition> DataViewItemDefinition
		{
			get { return GetTable<DataViewItemDefinition>(); }
		}

		public Table<DataViewItemDefinitionFilterOutputVariable> DataViewItemDefinitionFilterOutputVariable
		{
			get { return GetTable<DataViewItemDefinitionFilterOutputVariable>(); }
		}

		public Table<FileDefinition> FileDefinition
		{
			get { return GetTable<FileDefinition>(); }
		}

		public Table<FontInfo> FontInfo
		{
			get { return GetTable<FontInfo>(); }
		}

		public Table<GroupByOutputVariable> GroupByOutputVariable
		{
			get { return GetTable<GroupByOutputVariable>(); }
		}

		public Table<LegendDefinition> LegendDefinition
		{
			get { return GetTable<LegendDefinition>(); }
		}

		public Table<ReportDefinition> ReportDefinition
		{
			get { return GetTable<ReportDefinition>(); }
		}

		public Table<ReportDefinitionCode> ReportDefinitionCode
		{
			get { return GetTable<ReportDefinitionCode>(); }
		}

		public Table<ReportDefinitionUser> ReportDefinitionUser
		{
			get { return GetTable<ReportDefinitionUser>(); }
		}

		public Table<TableDefinition> TableDefinition
		{
			get { return GetTable<TableDefinition>(); }
		}

		public Table<Workspace> Workspace
		{
			get { return GetTable<Workspace>(); }
		}

		public Table<WorkspaceProject> WorkspaceProject
		{
			get { return GetTable<WorkspaceProject>(); }
		}

		public Table<WorkspaceUser> WorkspaceUser
		{
			get { return GetTable<WorkspaceUser>(); }
		}

		#endregion

		#endregion

		#region Functions

		/// <summary>
		/// The Function and Parameter attributes tell LINQ to SQL which procedure to call and how
		/// to type each argument; RowVersion is a SQL timestamp and the project list a varchar of
		/// up to 8000 characters.
		/// </summary>
		[Function(Name = "dbo.ReportDefinitionPublish")]
		public int ReportDefinitionPublish([Parameter(Name = "UserId", DbType="int")] int? userId,
			[Parameter(Name = "WorkspaceId", DbType="int")] int? workspaceId,
			[Parameter(Name = "ReportDefinitionId", DbType="int")] int? reportDefinitionId,
			[Parameter(Name = "PublishReportsRoleId", DbType="int")] int? publishReportsRoleId,
			[Parameter(Name = "RowVersion", DbType="timestamp")] ref Binary rowVersion,
			[Parameter(Name = "ProjectsWithoutPublishReportsRole", DbType="varchar(8000)")] ref string projectsWithoutPublishReportsRole)
		{
			// GetCurrentMethod hands this method's own MethodInfo to ExecuteMethodCall, which
			// reads the attributes above to build the call, so the argument list passed here must
			// keep the same order as the declared parameters.
			IExecuteResult result = ExecuteMethodCall(this,
				((MethodInfo) (MethodBase.GetCurrentMethod())),
				userId, workspaceId, reportDefinitionId, publishReportsRoleId, rowVersion, projectsWithoutPublishReportsRole);
			// Indexes 4 and 5 are the zero-based positions of rowVersion and
			// projectsWithoutPublishReportsRole in the argument list (userId is 0), so these reads
			// must follow any change in parameter order.
			rowVersion = ((Binary) (result.GetParameterValue(4)));
			projectsWithoutPublishReportsRole = ((string) (result.GetParameterValue(5)));
			// The procedure's return value becomes the method's result.
			return ((int) (result.ReturnValue));
		}

		/// <summary>
		/// IsComposable marks the function as table-valued, so its result can be filtered or joined
		/// in further LINQ queries and sent to the server as part of them.
		/// </summary>
		[Function(Name = "dbo.ReportDefinitionProjectsUsed", IsComposable = true)]
		public IQueryable<CymeVik.Business.Data.Dao.Workspaces.ReportDefinitionDAO.IntegerResult> ReportDefinitionProjectsUsed([Parameter(Name = "WorkspaceId", DbType = "INT")] int workspaceId, [Parameter(Name = "ReportDefinitionId", DbType = "INT")] int reportDefinitionId)
		{
			// CreateMethodCallQuery builds the query without executing it; it runs only when
			// enumerated, on this context's connection.
			return this.CreateMethodCallQuery<CymeVik.Business.Data.Dao.Workspaces.ReportDefinitionDAO.IntegerResult>(this,
				(MethodInfo)MethodBase.GetCurrentMethod(), workspaceId, reportDefinitionId);
		}

		#endregion
	}
}
