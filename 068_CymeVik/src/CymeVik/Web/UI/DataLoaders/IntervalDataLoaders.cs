using System.Collections.Generic;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Core.Value;

namespace CymeVik.Web.UI.DataLoaders
{
	/// <summary>
	/// Data loaders for intervals.
	/// </summary>
	public static class IntervalDataLoaders
	{
		#region ListForNewEncounter

		/// <summary>
		/// The list for new encounter function.
		/// </summary>
		public static Function<int, int, EnrollmentStatus, List<IntervalValue>> ListForNewEncounter =
			new Function<int, int, EnrollmentStatus, List<IntervalValue>>(IntervalManager.SelectIntervalsForNewEncounter);
		#endregion

		#region SetupDataForAdd

		/// <summary>
		/// The setup data for add function.
		/// </summary>
		public static Function<int, int, int, Interval> SetupDataForAdd =
			new Function<int, int, int, Interval>(IntervalManager.SelectSetupDataForAdd);

		#endregion

		#region SetupDataForUpdate

		/// <summary>
		/// The setup data for update function.
		/// </summary>
		public static Function<int, int, int, Interval> SetupDataForUpdate =
			new Function<int, int, int, Interval>(IntervalManager.SelectSetupDataForUpdate);

		#endregion
	}
}
