using System.IO;

namespace CymeVik.Web.UI.Reports.Renderers {

    /// <summary>
    /// Classes that implement this interface render a report in Microsoft Word format.
    /// </summary>
    public interface IReportWordRenderer {

        /// <summary>
        /// Render the report to the specified stream
        /// </summary>
        Stream Render();

    }
}
