/*
 * Enumerates report kinds; NotSet is 0, the default of any unassigned ReportType field.
 */
using System.Data.Linq;
using CymeVik.Common.Data.Linq;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Reports
{
    public enum ReportType
    {
        NotSet = 0,
        Standard = 1,
        Workspace = 2,
        SubjectReport = 3
    }

}
