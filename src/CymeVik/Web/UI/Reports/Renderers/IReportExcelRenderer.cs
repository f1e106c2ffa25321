using System.IO;
namespace CymeVik.Web.UI.Reports.Renderers {

    /// <summary>
    /// Classes that implement this interface can render a report in Excel format
    /// </summary>
    public interface IReportExcelRenderer {

        /// <summary>
        /// Render the report to the specified stream
        /// </summary>
        Stream Render();
    }
}
