namespace CymeVik.Web.UI.Reports {
    /// <summary>
    /// Identifies the type of output for reports
    /// </summary>
    public enum ReportOutputType {
        /// <summary>
        /// NotSet means the output type was not set
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// Html means render the report to html context
        /// </summary>
        Html = 1,

        /// <summary>
        /// PDF means render the report to Adobe PDF format
        /// </summary>
        PDF = 2,

        /// <summary>
        /// Excel means render the report to Excel format
        /// </summary>
        Excel = 3,

        /// <summary>
        /// Word means render the report to MS Word format
        /// </summary>
        Word = 4
    }
}
