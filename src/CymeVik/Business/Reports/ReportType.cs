namespace CymeVik.Business.Reports
{
    /// <summary>
    /// From CymeVik Business.
    /// </summary>
    public enum ReportType
    {
        /// <summary>
        /// Zero marks a report whose type is not yet chosen.
        /// </summary>
        NotSet = 0,
        Standard = 1,
        Workspace = 2,
        SubjectReport = 3
    }
}
