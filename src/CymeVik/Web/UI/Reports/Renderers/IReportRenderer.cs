namespace CymeVik.Web.UI.Reports.Renderers {

    /// <summary>
    /// A report renderer is somethign that knows how to render an html page, given a collection of
    /// report variables and a report template
    /// </summary>
    public interface IReportRenderer {

        /// <summary>
        /// Gets a value indicating whether this instance supports html
        /// </summary>
        bool SupportsHtml { get; }

        /// <summary>
        /// Gets the name of the report
        /// </summary>
        string ReportName { get; }

        /// <summary>
        /// Sets the parameters that identify the report to be rendered
        /// </summary>
        StandardReportParameters ReportParameters { set; }

        /// <summary>
        /// Clears any values that may be set
        /// </summary>
        void Reset();
    }
}
