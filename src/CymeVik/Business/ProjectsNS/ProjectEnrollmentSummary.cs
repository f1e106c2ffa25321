/*
 * Holds one project's screened and enrolled counts with optional project-wide and per-site
 * enrollment caps, and derives rounded completion percentages from them. Initialize only empties
 * the Problems list.
 */
#region Namespace Directives

using System;
using System.Collections.Generic;

#endregion

namespace CymeVik.Business.ProjectsNS
	{
	public class ProjectEnrollmentSummary
		{
		private readonly IList<string> _problems = new List<string>();

		public int ProjectId { get; set; }
		public string ProjectName { get; set; }
		public int Screened { get; set; }
		public int Enrolled { get; set; }
		public int? ProjectMaxEnrollment { get; set; }
		public int? SiteMaxEnrollment { get; set; }

		public IList<string> Problems
			{
			get { return _problems; }
			}

		public double? ProjectPercentComplete
			{
			get
				{
				// Enrolled is cast to double, so the division keeps fractions. A null cap makes
				// the result null. For example, 37 of 120 gives 30.83, which rounds to 31.
				// Math.Round sends halves to even, so 12.5 becomes 12. A cap of zero gives
				// infinity, or NaN when Enrolled is also zero.
				var percent = (double) Enrolled/ProjectMaxEnrollment * 100;
				return percent.HasValue ? Math.Round(percent.Value) : (double?) null;
				}
			}

		public double? SitePercentComplete
			{
			get
				{
				var percent = (double) Enrolled/SiteMaxEnrollment * 100;
				return percent.HasValue ? Math.Round(percent.Value) : (double?) null;
				}
			}

		public void Initialize()
			{
			Problems.Clear();
			}
		}
	}
