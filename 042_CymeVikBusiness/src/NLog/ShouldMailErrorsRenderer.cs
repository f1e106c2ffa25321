/*
 * NLog layout renderer registered as "ShouldMailErrors" that writes the SendErrorsToGalriNex
 * setting, and writes nothing while the database settings are not loaded.
 */
using System.Linq;
using System.Text;

namespace CymeVik.Business.NLog
{
    [global::NLog.LayoutRenderers.LayoutRendererAttribute("ShouldMailErrors")]
    public class ShouldMailErrorsRenderer : global::NLog.LayoutRenderers.LayoutRenderer
    {
        protected override void Append(StringBuilder builder, global::NLog.LogEventInfo logEvent)
        {
            var settings = CymeVik.Business.Config.ApplicationContext.CymeVikDbSettings;
            if (settings == null) return;
            builder.Append(settings.SendErrorsToGalriNex);
        }
    }
}
