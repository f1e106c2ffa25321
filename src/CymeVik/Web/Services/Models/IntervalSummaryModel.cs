using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Intervals;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Models
{
	/// <summary>
	/// An interval's name, type and place in the schedule, with whether it has subject reports
	/// (from the interval's derived data).
	/// </summary>
	public class IntervalSummaryModel
	{
		public int Id { get; set; }

		public string Name { get; set; }

		public bool Active { get; set; }

		public bool Baseline { get; set; }

		public IntervalType Type { get; set; }

		public bool HasSubjectReports { get; set; }

		public bool HasSubjectAccessibleSubjectReports { get; set; }

		public IntervalSummaryModel()
		{
		}

		/// <summary>
		/// The derived data may cover many intervals; only the entry for this interval is read.
		/// </summary>
		public IntervalSummaryModel(Interval interval, IEnumerable<IntervalDerivedData> derivedData)
		{
			Id = interval.IntervalId;
			Name = interval.IntervalName;
			Active = interval.IsActive;
			Baseline = interval.IsBaseline;
			Type = interval.IntervalType;

			IntervalDerivedData data = derivedData?.FirstOrDefault(d => d.IntervalId == interval.IntervalId);
			HasSubjectReports = data?.HasSubjectReports ?? false;
			HasSubjectAccessibleSubjectReports = data?.HasSubjectAccessibleSubjectReports ?? false;
		}
	}
}
