/*
 * Flat record for one row of a query report, carrying the site, the reference and project-specific
 * ids, interval, variable, description, and the opened, resolved and closed dates with a username
 * for each. Only Status holds logic: it casts StatusId to QueryStatus on every read.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Queries
{
    public class QueryReportDetail
    {
        public int SiteId { get; set; }

        public string SiteName { get; set; }

        public int StatusId { get; set; }

        public string ReferenceId { get; set; }

        public string ProjectSpecificId { get; set; }

        public string IntervalName { get; set; }

        public string VariableName { get; set; }

        public string Description { get; set; }

        public DateTime OpenedDate { get; set; }

        public QueryStatus Status => (QueryStatus)StatusId;

        public string OpenedByUsername { get; set; }

        /// <summary>
        /// Nullable, so a row with no resolved or closed date carries null here.
        /// </summary>
        public DateTime? ResolvedDate { get; set; }

        public string ResolvedByUsername { get; set; }

        public DateTime? ClosedDate { get; set; }

        public string ClosedByUsername { get; set; }
    }
}
