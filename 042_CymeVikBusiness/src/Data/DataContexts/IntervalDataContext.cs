/*
 * LINQ to SQL context for the Interval, IntervalVariableGroup and OutputInterval entities, each
 * exposed as a table obtained from GetTable on access. The parameterless constructor takes its
 * connection from SqlConnectionFactory, while the other accepts a connection from the caller.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;
using System.Diagnostics;

using CymeVik.Data.Core;
using CymeVik.Business.Intervals;

 
namespace CymeVik.Business.Data.DataContexts
{
	public class IntervalDataContext : System.Data.Linq.DataContext 
	{		
		[System.Diagnostics.DebuggerNonUserCode]
        public IntervalDataContext() : base(SqlConnectionFactory.Instance.Connection, _sharedMappingSource)
		{
		}

		[System.Diagnostics.DebuggerNonUserCode]
        public IntervalDataContext(SqlConnection connection) : base(connection, _sharedMappingSource)
		{
		}
		
		public System.Data.Linq.Table<CymeVik.Business.Intervals.Interval> Interval
		{
			get
			{
				return this.GetTable<CymeVik.Business.Intervals.Interval>();
			}
		}

		public System.Data.Linq.Table<CymeVik.Business.Intervals.IntervalVariableGroup> IntervalVariableGroup
		{
			get
			{
				return this.GetTable<CymeVik.Business.Intervals.IntervalVariableGroup>();
			}
		}

		public System.Data.Linq.Table<CymeVik.Business.Intervals.OutputInterval> OutputInterval
		{
			get
			{
				return this.GetTable<CymeVik.Business.Intervals.OutputInterval>();
			}
		}

		/// <summary>
		/// Static and shared by every instance, so the attribute mapping is built once and not once
		/// per context.
		/// </summary>
		private static readonly MappingSource _sharedMappingSource = new System.Data.Linq.Mapping.AttributeMappingSource();
	}
}
