using System.IO;
namespace CymeVik.Web.UI.Reports.Renderers {

    /// <summary>
    /// Classes that implement this interface are capable of rendering a report to 
    /// PDF format
    /// </summary>
    public interface IReportPdfRenderer : IReportRenderer {

        /// <summary>
        /// Renders the PDF to the stream and returns a memory stream
        /// </summary>
        Stream Render();
    }
}
