/*
 * Renderer contract returning the report as an HTML string.
 */
namespace CymeVik.Web.UI.Reports.Renderers
{
    public interface IReportHtmlRenderer : IReportRenderer
    {
        string Render();
    }
}
