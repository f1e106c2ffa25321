/*
 * Renders ${ShouldMailErrors} as the send-errors flag from the database settings, or as empty text
 * while those settings are not loaded.
 */
using System.Text;
using NLog;
using NLog.Config;
using NLog.LayoutRenderers;
using CymeVik.Business.Config;

namespace CymeVik.Business.NLog
{
    [LayoutRenderer("ShouldMailErrors")]
    public class ShouldMailErrorsRenderer : LayoutRenderer
    {
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            var dbSettings = ApplicationContext.CymeVikDbSettings;
            if (dbSettings == null) return;
            builder.Append(dbSettings.SendErrorsToGalriNex);
        }
    }  
}
