/*
 * Flat read model for one query row in a report: site, reference, interval and variable, plus who
 * opened, resolved and closed it and when. Status is derived from StatusId on each read.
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
        public QueryStatus Status
        {
            get
            {
                // A plain cast, so an id with no matching QueryStatus member still comes back as
                // that number, without error.
                return (QueryStatus)StatusId;
            }
        }

        public string ReferenceId { get; set; }

        public string IntervalName { get; set; }
        public string VariableName { get; set; }
      
        public DateTime OpenedDate { get; set; }        
        public string OpenedByUsername { get; set; }

        public DateTime? ResolvedDate { get; set; }
        public string ResolvedByUsername { get; set; }

        public DateTime? ClosedDate { get; set; }
        public string ClosedByUsername { get; set; }
    }
}
