using System;

namespace CymeVik.Business.Intervals
{
	/// <summary>
	/// The place of an interval in the schedule: intervals are ordered by their seconds from
	/// baseline, and by display order where those are equal.
	/// </summary>
	public class IntervalOrder : IComparable<IntervalOrder>
	{
		public long SecondsFromBaseline { get; set; }

		public double DisplayOrder { get; set; }

		public int CompareTo(IntervalOrder other)
		{
			if (other == null)
				return 1;
			int result = SecondsFromBaseline.CompareTo(other.SecondsFromBaseline);
			return result != 0 ? result : DisplayOrder.CompareTo(other.DisplayOrder);
		}
	}
}
