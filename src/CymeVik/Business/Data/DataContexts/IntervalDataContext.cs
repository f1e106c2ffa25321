/*
 * Exposes a LINQ to SQL context over data sets, filters, custom entity reconciliation, intervals,
 * interval settings and output interval groups, with no procedure wrappers. Like the data-set
 * context, it uses either the factory connection or a supplied one, and a static attribute mapping
 * source shared by all its instances.
 */
#pragma warning disable 1591

namespace CymeVik.Business.Data.DataContexts
{
	using CymeVik.Business.DataSets;
	using CymeVik.Business.Encounters;
	using CymeVik.Business.Intervals;
	using CymeVik.Data.Core;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data.SqlClient;
	using System.Diagnostics;
	
	
	public class IntervalDataContext : System.Data.Linq.DataContext
	{
		
		/// <summary>
		/// One mapping source for this context class, shared so the attribute model is built once
		/// rather than per instance.
		/// </summary>
		private static readonly MappingSource _sharedMappingSource = new AttributeMappingSource();
		
		[DebuggerNonUserCode()]
		public IntervalDataContext() : 
				base(SqlConnectionFactory.Instance.Connection, _sharedMappingSource)
		{
		}
		
		[DebuggerNonUserCode()]
		public IntervalDataContext(SqlConnection connection) : 
				base(connection, _sharedMappingSource)
		{
		}
		
		/// <summary>
		/// Maps the same entity classes as the matching DataSetDataContext properties; an entity
		/// loaded here is tracked only by this context, so its changes must be submitted through
		/// this context.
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

		public Table<Filter> Filter
		{
			get
			{
				return this.GetTable<Filter>();
			}
		}

		public Table<FilterVariable> FilterVariable
		{
			get
			{
				return this.GetTable<FilterVariable>();
			}
		}

		public Table<CustomEntityReconciliation> CustomEntityReconciliation
		{
			get
			{
				return this.GetTable<CustomEntityReconciliation>();
			}
		}

		public Table<CymeVik.Business.Intervals.Interval> Interval
		{
			get
			{
				return this.GetTable<CymeVik.Business.Intervals.Interval>();
			}
		}

		public Table<IntervalCustomEntityDefinition> IntervalCustomEntityDefinition
		{
			get
			{
				return this.GetTable<IntervalCustomEntityDefinition>();
			}
		}

		public Table<IntervalVariableSetting> IntervalVariableSetting
		{
			get
			{
				return this.GetTable<IntervalVariableSetting>();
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

		/// <summary>
		/// OutputIntervalGroupInterval below maps the table that pairs these groups with output
		/// intervals.
		/// </summary>
		public Table<OutputIntervalGroup> OutputIntervalGroup
		{
			get
			{
				return this.GetTable<OutputIntervalGroup>();
			}
		}

		public Table<OutputIntervalGroupInterval> OutputIntervalGroupInterval
		{
			get
			{
				return this.GetTable<OutputIntervalGroupInterval>();
			}
		}
	}
}
#pragma warning restore 1591
