/*
 * Copies one enrollment report row from ProjectSummaryReportDetails into the client shape, value
 * by value, with nothing derived or filtered.
 */
using System;
using CymeVik.Business.Projects;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// One row of the enrollment summary report: a project (and site) with its subject counts.
	/// </summary>
	public class ProjectSummaryReportModel
	{
		public int ProjectId { get; set; }
		public string ProjectName { get; set; }
		public ProjectStatus Status { get; set; }
		public int SiteId { get; set; }
		public string SiteName { get; set; }
		/// <summary>
		/// Start and end dates stay null when the source has none. The three counts below are plain
		/// ints, copied as given.
		/// </summary>
		public DateTime? StartDate { get; set; }
		public DateTime? EndDate { get; set; }
		public int Screened { get; set; }
		public int Enrolled { get; set; }
		public int Discontinued { get; set; }

		public ProjectSummaryReportModel()
		{
		}

		public ProjectSummaryReportModel(ProjectSummaryReportDetails details)
		{
			ProjectId = details.ProjectId;
			ProjectName = details.ProjectName;
			Status = details.Status;
			SiteId = details.SiteId;
			SiteName = details.SiteName;
			StartDate = details.StartDate;
			EndDate = details.EndDate;
			Screened = details.Screened;
			Enrolled = details.Enrolled;
			Discontinued = details.Discontinued;
		}
	}
}
