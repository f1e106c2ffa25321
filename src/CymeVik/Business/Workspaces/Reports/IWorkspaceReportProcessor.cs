namespace CymeVik.Business.Workspaces.Reports
{
    /// <summary>
    /// Processes an embedded report template by replacing keys with associated data.
    /// </summary>
    public interface IWorkspaceReportProcessor
    {
        /// <summary>
        /// Produces a page's html based upon <paramref name="executableTemplate"/> as template.
        /// </summary>
        string ProcessTemplate(string executableTemplate);
    }

}
