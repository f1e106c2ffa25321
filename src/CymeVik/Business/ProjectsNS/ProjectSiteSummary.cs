/*
 * Holds one site's row in a project summary, or the total row when IsTotalRow is set. It carries
 * screened, enrolled and completion-status counts, the enrollment cap and target, dates and
 * status, plus a rounded percentage of the cap reached. Initialize rebuilds Problems from the site
 * id.
 */
#region Namespace Directives

using System;
using System.Collections.Generic;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Enums;

#endregion

namespace CymeVik.Business.ProjectsNS
	{
	public class ProjectSiteSummary
		{
		public IList<string> Problems { get; } = new List<string>();
		public bool IsTotalRow { get; set; }
		public int ProjectId { get; set; }
		public int SiteId { get; set; }
		public string SiteName { get; set; }
		public bool ForAnonymousDataEntry { get; set; }
		public int Screened { get; set; }
		public int Enrolled { get; set; }
		public int? MaxEnrollment { get; set; }
		public int Unknown { get; set; }
		public int Incomplete { get; set; }
		public int Complete { get; set; }
		public int? TargetEnrollment { get; set; }
		public DateTime? StartDate { get; set; }
		public DateTime? EndDate { get; set; }
		public ProjectStatus Status { get; set; }

		public double? PercentComplete
			{
			get
				{
				// Null when no cap is set. For example, 45 enrolled against a cap of 60 gives 75.
				// Halves round to even.
				var percent = (double) Enrolled/MaxEnrollment * 100;
				return percent.HasValue ? Math.Round(percent.Value) : (double?) null;
				}
			}

		public void Initialize()
			{
			// The list is cleared first, so repeated calls do not stack messages. Only a SiteId
			// equal to one of the two NonRolloutValidationSite values adds a message.
			Problems.Clear();
			if (SiteId == (int) NonRolloutValidationSite.Unknown)
				{
				Problems.Add("Project has data with an unknown status.");
				}

			if (SiteId == (int) NonRolloutValidationSite.MissingData)
				{
				Problems.Add("Project has missing data.");
				}
			}
		}
	}
