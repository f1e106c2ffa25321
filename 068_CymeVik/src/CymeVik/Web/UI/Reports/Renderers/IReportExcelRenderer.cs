/*
 * Renderer contract returning a report as an Excel stream.
 */
using System.IO;
using System.Web;

namespace CymeVik.Web.UI.Reports.Renderers
{
    public interface IReportExcelRenderer
    {
        Stream Render();
    }
}
