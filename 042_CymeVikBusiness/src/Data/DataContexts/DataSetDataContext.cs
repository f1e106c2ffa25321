/*
 * Maps SQL Server tables, stored procedures and one scalar function onto LINQ to SQL. Each table
 * property returns the typed Table for an entity class, and that class's attributes carry the
 * column mapping. Each attributed method calls a database routine by the name in its Function
 * attribute. Both constructors bind to one static attribute mapping source, so every context
 * instance reuses the mapping read from the entity attributes. Warning 1591 about missing XML
 * comments is off for this file and restored after it.
 */
#pragma warning disable 1591

namespace CymeVik.Business.Data.DataContexts
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Reflection;
	using System.Linq.Expressions;
	using System;
	using CymeVik.Business.DataSets;
	using CymeVik.Business.DataSets.Export;
	using CymeVik.Business.Intervals;
	using CymeVik.Business.Projects;
	using CymeVik.Business.Security;
	using CymeVik.Business.Workspaces;

	public class DataSetDataContext : System.Data.Linq.DataContext
	{
		/// <summary>
		/// Static so that every context shares one AttributeMappingSource, which caches the model
		/// it builds from the entity attributes rather than rebuilding it for each new context.
		/// </summary>
		private static readonly System.Data.Linq.Mapping.MappingSource _sharedMappingSource = new AttributeMappingSource();
		
  		/// <summary>
  		/// The connection is taken from SqlConnectionFactory.Instance once, at construction, and
  		/// the context keeps it for all its queries.
  		/// </summary>
  		[System.Diagnostics.DebuggerNonUserCode()]
		public DataSetDataContext() : 
				base(global::CymeVik.Data.Core.SqlConnectionFactory.Instance.Connection, _sharedMappingSource)
		{
		}

        [System.Diagnostics.DebuggerNonUserCode()]
		public DataSetDataContext(System.Data.SqlClient.SqlConnection connection) : 
				base(connection, _sharedMappingSource)
		{
		}
		
		/// <summary>
		/// GetTable returns the Table mapped by DataSet's attributes, and repeated calls on one
		/// context give the same instance. Changes queued through it are therefore submitted
		/// together by SubmitChanges, and the same holds for each table property below.
		/// </summary>
		public System.Data.Linq.Table<DataSet> DataSet
		{
			get
			{
				return this.GetTable<DataSet>();
			}
		}
		
		public System.Data.Linq.Table<DataSetInterval> DataSetInterval
		{
			get
			{
				return this.GetTable<DataSetInterval>();
			}
		}
		
		public System.Data.Linq.Table<DataSetInputVariable> DataSetInputVariable
		{
			get
			{
				return this.GetTable<DataSetInputVariable>();
			}
		}
		
		public System.Data.Linq.Table<DataSetOutputVariable> DataSetOutputVariable
		{
			get
			{
				return this.GetTable<DataSetOutputVariable>();
			}
		}
		
		public System.Data.Linq.Table<RecodedVariableValue> RecodedVariableValue
		{
			get
			{
				return this.GetTable<RecodedVariableValue>();
			}
		}
		
		public System.Data.Linq.Table<RecodedVariableValueElement> RecodedVariableValueElement
		{
			get
			{
				return this.GetTable<RecodedVariableValueElement>();
			}
		}
		
		public System.Data.Linq.Table<Interval> Interval
		{
			get
			{
				return this.GetTable<Interval>();
			}
		}
		
		public System.Data.Linq.Table<IntervalVariableGroup> IntervalVariableGroup
		{
			get
			{
				return this.GetTable<IntervalVariableGroup>();
			}
		}
		
		public System.Data.Linq.Table<OutputInterval> OutputInterval
		{
			get
			{
				return this.GetTable<OutputInterval>();
			}
		}
		
		public System.Data.Linq.Table<ProjectSite> ProjectSite
		{
			get
			{
				return this.GetTable<ProjectSite>();
			}
		}
		
		public System.Data.Linq.Table<Site> Site
		{
			get
			{
				return this.GetTable<Site>();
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
		
		public System.Data.Linq.Table<GroupByOutputVariable> GroupByOutputVariable
		{
			get
			{
				return this.GetTable<GroupByOutputVariable>();
			}
		}
		
		[Function(Name="dbo.A_WorkspaceProjectInsertIfNotExists")]
		public int AWorkspaceprojectinsertifnotexists([Parameter(DbType="int")] System.Nullable<int> workspaceId, [Parameter(DbType="int")] System.Nullable<int> projectId)
		{
			// ExecuteMethodCall reads the Function and Parameter attributes of the method found by
			// GetCurrentMethod and binds the arguments in the order given. The signature and
			// attributes must stay in step with the procedure. ReturnValue here is the procedure's
			// integer return code.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), workspaceId, projectId);
			return ((int)(result.ReturnValue));
		}
		
		[Function(Name="dbo.DataSetInputVariableListSelect")]
		public ISingleResult<DataSetInputVariableRecord> DataSetInputVariableListSelect([Parameter(DbType="int")] System.Nullable<int> dataSetId)
		{
			// Rows come back mapped onto DataSetInputVariableRecord. An ISingleResult can be
			// enumerated only once, so a caller that needs the rows twice must copy them into a
			// list first.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), dataSetId);
			return ((ISingleResult<DataSetInputVariableRecord>)(result.ReturnValue));
		}
		
		[Function(Name="dbo.DataSetExportMetaDataCalculationVariablesSelect")]
		public ISingleResult<ExportMetaDataCalculatedVariableRecord> DataSetExportMetaDataCalculationVariablesSelect([Parameter(DbType="int")] System.Nullable<int> dataSetId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), dataSetId);
			return ((ISingleResult<ExportMetaDataCalculatedVariableRecord>)(result.ReturnValue));
		}
		
		[Function(Name="dbo.DataSetExportMetaDataColumnDataSelect")]
		public ISingleResult<ExportMetaDataColumnDataRecord> DataSetExportMetaDataColumnDataSelect([Parameter(DbType="int")] System.Nullable<int> dataSetId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), dataSetId);
			return ((ISingleResult<ExportMetaDataColumnDataRecord>)(result.ReturnValue));
		}
		
		[Function(Name="dbo.DataSetExportMetaDataIntervalsSelect")]
		public ISingleResult<ExportMetaDataIntervalRecord> DataSetExportMetaDataIntervalsSelect([Parameter(DbType="int")] System.Nullable<int> dataSetId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), dataSetId);
			return ((ISingleResult<ExportMetaDataIntervalRecord>)(result.ReturnValue));
		}
		
		/// <summary>
		/// IsComposable marks a scalar SQL function, so it can be used inside LINQ queries and is
		/// translated into the generated SQL. Called directly, it runs the function once and
		/// returns its INT result.
		/// </summary>
		[Function(Name="dbo.DoesUserHaveProjectSiteLevelRole", IsComposable=true)]
		[return: Parameter(DbType="INT")]
		public int DoesUserHaveProjectSiteLevelRole([Parameter(Name="UserId", DbType="INT")] int userId, [Parameter(Name="RoleId", DbType="INT")] System.Nullable<int> roleId, [Parameter(Name="ProjectId", DbType="INT")] int projectId, [Parameter(Name="SiteId", DbType="INT")] System.Nullable<int> siteId)
		{
			return ((int)(this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), userId, roleId, projectId, siteId).ReturnValue));
		}
	}
}
#pragma warning restore 1591
