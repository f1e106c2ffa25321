/*
 * Renderer contract returning the report as a PDF stream.
 */
using System.IO;
using System.Web;

namespace CymeVik.Web.UI.Reports.Renderers
{
    public interface IReportPdfRenderer : IReportRenderer
    {
        Stream Render();
    }
}
