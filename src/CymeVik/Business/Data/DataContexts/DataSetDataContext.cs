#pragma warning disable 1591

namespace CymeVik.Business.Data.DataContexts
{
	using CymeVik.Business.DataSets;
	using CymeVik.Business.Intervals;
	using CymeVik.Business.Projects;
	using CymeVik.Business.Security;
	using CymeVik.Business.Workspaces;
	using CymeVik.Data.Core;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data.SqlClient;
	using System.Diagnostics;
	using System.Reflection;
	
	
	public class DataSetDataContext : System.Data.Linq.DataContext
	{
		
		/// <summary>
		/// Static and shared by both constructors, so the attribute-based mapping model for this
		/// context type is built once and reused by every instance instead of being rebuilt per
		/// context.
		/// </summary>
		private static readonly MappingSource _sharedMappingSource = new AttributeMappingSource();
		
		/// <summary>
		/// Takes its connection from the SqlConnectionFactory singleton; DebuggerNonUserCode makes
		/// the debugger step over this constructor.
		/// </summary>
		[DebuggerNonUserCode()]
		public DataSetDataContext() : 
				base(SqlConnectionFactory.Instance.Connection, _sharedMappingSource)
		{
		}
		
		/// <summary>
		/// Binds to a connection the caller supplies instead of the factory one, with the same
		/// shared mapping.
		/// </summary>
		[DebuggerNonUserCode()]
		public DataSetDataContext(SqlConnection connection) : 
				base(connection, _sharedMappingSource)
		{
		}
		
		/// <summary>
		/// GetTable runs on each access and returns a deferred query root, so no SQL is sent until
		/// a query over it is enumerated or SubmitChanges is called.
		/// </summary>
		public System.Data.Linq.Table<DataSet> DataSet
		{
			get
			{
				return this.GetTable<DataSet>();
			}
		}

		public Table<DataSetInterval> DataSetInterval
		{
			get
			{
				return this.GetTable<DataSetInterval>();
			}
		}

		public Table<DataSetInputVariable> DataSetInputVariable
		{
			get
			{
				return this.GetTable<DataSetInputVariable>();
			}
		}

		public Table<DataSetOutputVariable> DataSetOutputVariable
		{
			get
			{
				return this.GetTable<DataSetOutputVariable>();
			}
		}

		public Table<RecodedVariableValue> RecodedVariableValue
		{
			get
			{
				return this.GetTable<RecodedVariableValue>();
			}
		}

		public Table<RecodedVariableValueElement> RecodedVariableValueElement
		{
			get
			{
				return this.GetTable<RecodedVariableValueElement>();
			}
		}

		public Table<CymeVik.Business.Intervals.Interval> Interval
		{
			get
			{
				return this.GetTable<CymeVik.Business.Intervals.Interval>();
			}
		}

		public Table<IntervalVariableGroup> IntervalVariableGroup
		{
			get
			{
				return this.GetTable<IntervalVariableGroup>();
			}
		}

		public Table<OutputInterval> OutputInterval
		{
			get
			{
				return this.GetTable<OutputInterval>();
			}
		}

		public Table<ProjectSite> ProjectSite
		{
			get
			{
				return this.GetTable<ProjectSite>();
			}
		}

		public Table<Site> Site
		{
			get
			{
				return this.GetTable<Site>();
			}
		}

		public Table<DataViewItemDefinition> DataViewItemDefinition
		{
			get
			{
				return this.GetTable<DataViewItemDefinition>();
			}
		}

		public Table<DataViewItemDefinitionFilterOutputVariable> DataViewItemDefinitionFilterOutputVariable
		{
			get
			{
				return this.GetTable<DataViewItemDefinitionFilterOutputVariable>();
			}
		}

		public Table<GroupByOutputVariable> GroupByOutputVariable
		{
			get
			{
				return this.GetTable<GroupByOutputVariable>();
			}
		}

		/// <summary>
		/// Runs the stored procedure and returns its integer return value; a null workspace or
		/// project id is sent as database NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.A_WorkspaceProjectInsertIfNotExists")]
		public int WorkspaceProjectInsertIfNotExists([global::System.Data.Linq.Mapping.ParameterAttribute(Name="WorkspaceId", DbType="Int")] System.Nullable<int> workspaceId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="ProjectId", DbType="Int")] System.Nullable<int> projectId)
		{
			// GetCurrentMethod must be evaluated inside this wrapper, because ExecuteMethodCall
			// reads the FunctionAttribute and ParameterAttribute mapping from the method it is
			// given; moved into a helper, it would pick up the helper's missing mapping.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), workspaceId, projectId);
			return ((int)(result.ReturnValue));
		}

        /// <summary>
        /// Returns the procedure's rows as DataSetInputVariableRecord objects; an ISingleResult can
        /// be enumerated only once, so a caller needing two passes must first copy it, for example
        /// with ToList.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.DataSetInputVariableListSelect")]
        public ISingleResult<DataSetInputVariableRecord> DataSetInputVariableListSelect([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "DataSetId", DbType = "Int")] System.Nullable<int> dataSetId)
        {
            IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), dataSetId);
            return ((ISingleResult<DataSetInputVariableRecord>)(result.ReturnValue));
        }
        /// <summary>
        /// This and the next two export wrappers follow the same pattern: one data set id in, one
        /// result set out, each typed to its own Export record class.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.DataSetExportMetaDataCalculationVariablesSelect")]
        public ISingleResult<CymeVik.Business.DataSets.Export.ExportMetaDataCalculatedVariableRecord> DataSetExportMetaDataCalculationVariablesSelect([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "DataSetId", DbType = "Int")] System.Nullable<int> dataSetId)
        {
            IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), dataSetId);
            return ((ISingleResult<CymeVik.Business.DataSets.Export.ExportMetaDataCalculatedVariableRecord>)(result.ReturnValue));
        }
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.DataSetExportMetaDataColumnDataSelect")]
        public ISingleResult<CymeVik.Business.DataSets.Export.ExportMetaDataColumnDataRecord> DataSetExportMetaDataColumnDataSelect([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "DataSetId", DbType = "Int")] System.Nullable<int> dataSetId)
        {
            IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), dataSetId);
            return ((ISingleResult<CymeVik.Business.DataSets.Export.ExportMetaDataColumnDataRecord>)(result.ReturnValue));
        }
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.DataSetExportMetaDataIntervalsSelect")]
        public ISingleResult<CymeVik.Business.DataSets.Export.ExportMetaDataIntervalRecord> DataSetExportMetaDataIntervalsSelect([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "DataSetId", DbType = "Int")] System.Nullable<int> dataSetId)
        {
            IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), dataSetId);
            return ((ISingleResult<CymeVik.Business.DataSets.Export.ExportMetaDataIntervalRecord>)(result.ReturnValue));
        }

        /// <summary>
        /// IsComposable marks a database function rather than a procedure, so the call can sit
        /// inside a LINQ query and be translated to SQL; called directly, it runs a query that
        /// selects the one INT value the return attribute declares.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.DoesUserHaveProjectSiteLevelRole", IsComposable = true)]
        [return: global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "INT")]
        public int DoesUserHaveProjectSiteLevelRole([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "UserId", DbType = "INT")] int userId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "RoleId", DbType = "INT")] System.Nullable<int> roleId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "INT")] int projectId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "SiteId", DbType = "INT")] System.Nullable<int> siteId)
        {
            // userId and projectId are plain int, so only roleId and siteId can reach the function
            // as NULL.
            IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), userId, roleId, projectId, siteId);
            return ((int)(result.ReturnValue));
        }

    }
}
#pragma warning restore 1591
