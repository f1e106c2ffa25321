/*
 * Plain data holder for a project summary record: project id, name and status, a site id and name,
 * optional start and end dates, and the three enrollment counts.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Projects
{
    public class ProjectSummaryReportDetails
    {
        public int ProjectId { get; set; }
        public string ProjectName { get; set; }
        public ProjectStatus Status { get; set; }
        public int SiteId { get; set; }
        public string SiteName { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int Screened { get; set; }
        public int Enrolled { get; set; }
        public int Discontinued { get; set; }
    }
}
