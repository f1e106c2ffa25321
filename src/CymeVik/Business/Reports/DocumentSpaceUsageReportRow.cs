/*
 * Plain property bag with no Column mappings or change notifications; ProjectOrWorkspaceId may be
 * null.
 */
using System;

namespace CymeVik.Business.Reports
{
    public class DocumentSpaceUsageReportRow
    {
        public int CustomerId { get; set; }

        public String CustomerName { get; set; }

        public int? ProjectOrWorkspaceId { get; set; }

        public String ProjectOrWorkspaceName { get; set; }

        public long Bytes { get; set; }
    }
}
