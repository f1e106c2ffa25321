using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using System.Reflection;
using System.Data.SqlClient;
using CymeVik.Business.DataSets;
using CymeVik.Business.Security;
using CymeVik.Business.Tasks;
using CymeVik.Business.Workspaces;
using CymeVik.Data.Core;
using CymeVik.Business.Documents;
using CymeVik.Business.Projects;

namespace CymeVik.Business.Data.DataContexts
{
	public partial class WorkspaceDataContext : DataContext
	{
		private static readonly MappingSource _sharedMappingSource = new AttributeMappingSource();

		[DebuggerNonUserCode]
		public WorkspaceDataContext() : base(SqlConnectionFactory.Instance.Connection, _sharedMappingSource)
		{
		}

		[DebuggerNonUserCode]
		public WorkspaceDataContext(SqlConnection connection) : base(connection, _sharedMappingSource)
		{
		}

		[Function(Name="dbo.ReportDefinitionPublish")]
		public int ReportDefinitionPublish([Parameter(DbType="int")] System.Nullable<int> userId, [Parameter(DbType="int")] System.Nullable<int> workspaceId, [Parameter(DbType="int")] System.Nullable<int> reportDefinitionId, [Parameter(DbType="int")] System.Nullable<int> publishReportsRoleId, [Parameter(DbType="timestamp")] ref System.Data.Linq.Binary rowVersion, [Parameter(DbType="varchar(8000)")] ref string projectsWithoutPublishReportsRole)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), userId, workspaceId, reportDefinitionId, publishReportsRoleId, rowVersion, projectsWithoutPublishReportsRole);
			rowVersion = ((System.Data.Linq.Binary)(result.GetParameterValue(4)));
			projectsWithoutPublishReportsRole = ((string)(result.GetParameterValue(5)));
			return ((int)(result.ReturnValue));
		}

		public System.Data.Linq.Table<DataSet> DataSet
		{
			get
			{
				return this.GetTable<DataSet>();
			}
		}
		
		public System.Data.Linq.Table<DataSetOutputVariable> DataSetOutputVariable 
		{
			get
			{
				return this.GetTable<DataSetOutputVariable>();
			}
		}
		
		public System.Data.Linq.Table<Document> Document
		{
			get
			{
				return this.GetTable<Document>();
			}
		}
				
		public System.Data.Linq.Table<Project> Project
		{
			get
			{
				return this.GetTable<Project>();
			}
		}
		
		public System.Data.Linq.Table<Users> Users
		{
			get
			{
				return this.GetTable<Users>();
			}
		}
		
		public System.Data.Linq.Table<Task> Task
		{
			get
			{
				return this.GetTable<Task>();
			}
		}
		
		public System.Data.Linq.Table<AxisDefinition> AxisDefinition
		{
			get
			{
				return this.GetTable<AxisDefinition>();
			}
		}

		public System.Data.Linq.Table<ChartFrame> ChartFrame
		{
			get
			{
				return this.GetTable<ChartFrame>();
			}
		}

		public System.Data.Linq.Table<ChartValueLabelsDefinition> ChartValueLabelsDefinition
		{
			get
			{
				return this.GetTable<ChartValueLabelsDefinition>();
			}
		}

		public System.Data.Linq.Table<ChartDefinition> ChartDefinition
		{
			get
			{
				return this.GetTable<ChartDefinition>();
			}
		}
		
		public System.Data.Linq.Table<ChartDisplayProperties> ChartDisplayProperties
		{
			get
			{
				return this.GetTable<ChartDisplayProperties>();
			}
		}
		
		public System.Data.Linq.Table<ChartItemDefinition> ChartItemDefinition
		{
			get
			{
				return this.GetTable<ChartItemDefinition>();
			}
		}
		
		public System.Data.Linq.Table<ChartItemGroupDefinition> ChartItemGroupDefinition
		{
			get
			{
				return this.GetTable<ChartItemGroupDefinition>();
			}
		}
		
		public System.Data.Linq.Table<ChartItemGroupValue> ChartItemGroupValue
		{
			get
			{
				return this.GetTable<ChartItemGroupValue>();
			}
		}
		
		public System.Data.Linq.Table<DataViewDefinition> DataViewDefinition
		{
			get
			{
				return this.GetTable<DataViewDefinition>();
			}
		}
	
		public System.Data.Linq.Table<DataViewItemDefinition> DataViewItemDefinition
		{
			get
			{
				return this.GetTable<DataViewItemDefinition>();
			}
		}
		
		public System.Data.Linq.Table<DataViewItemDefinitionFilterOutputVariable> DataViewItemDefinitionFilterOutputVariable
		{
			get
			{
				return this.GetTable<DataViewItemDefinitionFilterOutputVariable>();
			}
		}
		
		public System.Data.Linq.Table<FileDefinition> FileDefinition
		{
			get
			{
				return this.GetTable<FileDefinition>();
			}
		}
		
		public System.Data.Linq.Table<FontInfo> FontInfo
		{
			get
			{
				return this.GetTable<FontInfo>();
			}
		}
		
		public System.Data.Linq.Table<GroupByOutputVariable> GroupByOutputVariable
		{
			get
			{
				return this.GetTable<GroupByOutputVariable>();
			}
		}
		
		public System.Data.Linq.Table<LegendDefinition> LegendDefinition
		{
			get
			{
				return this.GetTable<LegendDefinition>();
			}
		}

		public System.Data.Linq.Table<ReportDefinition> ReportDefinition
		{
			get
			{
				return this.GetTable<ReportDefinition>();
			}
		}
		
		public System.Data.Linq.Table<ReportDefinitionCode> ReportDefinitionCode
		{
			get
			{
				return this.GetTable<ReportDefinitionCode>();
			}
		}

		public System.Data.Linq.Table<ReportDefinitionUsers> ReportDefinitionUsers
		{
			get
			{
				return this.GetTable<ReportDefinitionUsers>();
			}
		}
				
		public System.Data.Linq.Table<TableDefinition> TableDefinition
		{
			get
			{
				return this.GetTable<TableDefinition>();
			}
		}
				
		public System.Data.Linq.Table<Workspace> Workspace
		{
			get
			{
				return this.GetTable<Workspace>();
			}
		}
		
		public System.Data.Linq.Table<WorkspaceProject> WorkspaceProject
		{
			get
			{
				return this.GetTable<WorkspaceProject>();
			}
		}

		public System.Data.Linq.Table<WorkspaceUsers> WorkspaceUsers
		{
			get
			{
				return this.GetTable<WorkspaceUsers>();
			}
		}
	}
}
