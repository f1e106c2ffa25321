/*
 * Reads intervals for a project, or for an output interval group, through LINQ to SQL queries kept
 * as expression trees in the nested LinqQuery class. Each public method opens a select context,
 * passes its query and one id to CompiledQueryExecutor, and builds a list before the context is
 * disposed. Output intervals are reshaped into Interval objects so callers can handle them like
 * project intervals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Linq;
using System.Data.SqlClient;
using CymeVik.Data.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Intervals;

namespace CymeVik.Business.Data.Dao.Intervals
{
	public static partial class IntervalDAO
	{
		#region GetIntervalList

		#region LinqQuery

		static partial class LinqQuery
		{

			internal static readonly Expression<Func<IntervalDataContext, int, IQueryable<Interval>>> GetIntervalListQuery = (db, projectId) => 
						from i in db.Interval
						where i.ProjectId == projectId
						select i;
		}

		#endregion

		public static List<Interval> GetIntervalList(int projectId)
		{
			using (var context = GetDataContextForSelect())
			{
				// ToList runs the query while the context is still open; returning the deferred
				// query would leave it to run after disposal.
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetIntervalListQuery, projectId).ToList();
			}
		}

		#endregion

		#region GetIntervalVariableGroups

		#region LinqQuery

		static partial class LinqQuery
		{

			/// <summary>
			/// The inner join drops intervals that have no variable group, and yields one row per
			/// group, so an interval in three groups gives three rows.
			/// </summary>
			internal static readonly Expression<Func<IntervalDataContext, int, IQueryable<IntervalVariableGroupLimited>>> GetIntervalVariableGroupsQuery =
				(db, projectId) =>
						from i in db.Interval
						join ivg in db.IntervalVariableGroup on i.IntervalId equals ivg.IntervalId
						where i.ProjectId == projectId
						select new IntervalVariableGroupLimited(ivg.IntervalId, ivg.VariableGroupId);
		}

		#endregion

		public static List<IntervalVariableGroupLimited> GetIntervalVariableGroups(int projectId)
		{
			using (var context = GetDataContextForSelect())
			{
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetIntervalVariableGroupsQuery, projectId).ToList();
			}
		}

		#endregion

		#region GetOutputIntervalListAsInterval

		#region LinqQuery

		static partial class LinqQuery
		{
			/// <summary>
			/// The select calls a local method, so the mapping runs in .NET on each fetched row
			/// rather than in SQL.
			/// </summary>
			internal static readonly Expression<Func<IntervalDataContext, int, IQueryable<Interval>>> GetOuputIntervalsAsIntervalsListQuery = (db, outputIntervalGroupId) =>
						from oi in db.OutputInterval
						where oi.OutputIntervalGroupId == outputIntervalGroupId
						select CreateInterval(oi);
		}

		/// <summary>
		/// IntervalId takes the output interval's own id, which belongs to a different table than
		/// project interval ids. Flags an output interval lacks are set to constants: not
		/// screening, not first screening, fixed, usage type 2.
		/// </summary>
		private static Interval CreateInterval(OutputInterval outputInterval)
		{
			Interval interval = new Interval();
			interval.IntervalId = outputInterval.OutputIntervalId;
			interval.DeterminesScreeningStatus = false;
			interval.FromBaselineTimeUnit = outputInterval.FromBaselineTimeUnit;
			interval.IntervalName = outputInterval.IntervalName;
			interval.IntervalUsageTypeId = 2;
			interval.IsBaseline = outputInterval.IsBaseline;
			interval.IsFirstScreeningInterval = false;
			interval.IsIntervalFixed = true;
			interval.MaxBeforeAfterTimeUnit = outputInterval.MaxBeforeAfterTimeUnit;
			interval.MaxSecondsAfterInterval = outputInterval.MaxSecondsAfterInterval;
			interval.MaxSecondsBeforeInterval = outputInterval.MaxSecondsBeforeInterval;
			interval.MaxTimeUnitsAfterInterval = outputInterval.MaxTimeUnitsAfterInterval;
			interval.MaxTimeUnitsBeforeInterval = outputInterval.MaxTimeUnitsBeforeInterval;
			interval.SecondsFromBaseline = outputInterval.SecondsFromBaseline;
			interval.TimeUnitsFromBaseline = outputInterval.TimeUnitsFromBaseline;

			return interval;
		}

		#endregion

		public static List<Interval> GetOutputIntervalListAsInterval(int outputIntervalGroupId)
		{
			using (var context = GetDataContextForSelect())
			{
				// A group id with no rows gives an empty list, not null.
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetOuputIntervalsAsIntervalsListQuery, outputIntervalGroupId).ToList();
			}
		}

		#endregion
	}
}
