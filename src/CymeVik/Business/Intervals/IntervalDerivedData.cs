/*
 * Plain data holder pairing an interval id with two boolean flags, without behavior.
 */
namespace CymeVik.Business.Intervals
{
	public class IntervalDerivedData
	{
		public int IntervalId { get; set; }
		public bool HasSubjectReports { get; set; }
		public bool HasSubjectAccessibleSubjectReports { get; set; }
	}
}
