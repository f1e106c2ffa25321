namespace CymeVik.Web.UI.Reports.Renderers {
    /// <summary>
    /// A report that renders tabular data in Html format. Tabular data is represented
    /// by classes which implement IReportDefinition. Report renderers render those 
    /// objects to output sources
    /// </summary>
    public interface IReportHtmlRenderer : IReportRenderer {
        /// <summary>
        /// Renders the contents of the report to html
        /// </summary>
        string Render();
    }
}
