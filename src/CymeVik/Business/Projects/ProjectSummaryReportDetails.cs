/*
 * Holds one row of a project summary report: a project and site, its status, optional start and
 * end dates, and counts of screened, enrolled and discontinued.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Projects
{
    public class ProjectSummaryReportDetails
    {
        public int ProjectId { get; set; }

        public String ProjectName { get; set; }

        public ProjectStatus Status { get; set; }

        public int SiteId { get; set; }

        public String SiteName { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public int Screened { get; set; }

        public int Enrolled { get; set; }

        public int Discontinued { get; set; }
    }
}
