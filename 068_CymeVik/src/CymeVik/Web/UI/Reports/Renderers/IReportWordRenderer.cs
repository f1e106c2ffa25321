/*
 * Renderer contract returning a Word stream; it doesn't extend the shared renderer interface.
 */
using System.IO;

namespace CymeVik.Web.UI.Reports.Renderers
{
    public interface IReportWordRenderer
    {
        Stream Render();
    }
}
