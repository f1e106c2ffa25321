/*
 * Supplies the ${CymeVikSettings} NLog layout renderer, which writes one application setting,
 * chosen by the Setting parameter, into the rendered log text. The name is matched
 * case-insensitively by lowering it, and an unrecognised name appends nothing.
 */
using System.Text;
using NLog;
using NLog.Config;
using NLog.LayoutRenderers;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.NLog
{
    [LayoutRenderer("CymeVikSettings")]
    public class CymeVikSettingsRenderer : LayoutRenderer
    {
        /// <summary>
        /// Set from the layout parameter, for example ${CymeVikSettings:Setting=HostName}. It must
        /// be non-null because Append lowers it.
        /// </summary>
        public string Setting { get; set; }
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            switch (Setting.ToLower())
            {
                // Each case passes the value to StringBuilder.Append, so non-string settings
                // appear in their default string form.
                case "applicationhelpurl":
                    builder.Append(ApplicationContext.CymeVikDbSettings.ApplicationHelpUrl);
                    break;

                // Appends nothing when the database settings are not loaded or hold no host name,
                // so the layout renders empty here.
                case "hostname":
                    if (ApplicationContext.CymeVikDbSettings == null ||
                        ApplicationContext.CymeVikDbSettings.HostName == null) return;
                    builder.Append(ApplicationContext.CymeVikDbSettings.HostName);
                    break;
                
                case "lastbatchnotrunningchecktime":
                    builder.Append(ApplicationContext.CymeVikDbSettings.LastBatchNotRunningCheckTime);
                    break;

                case "newmessagenotificationminutes":
                    builder.Append(ApplicationContext.CymeVikDbSettings.NewMessageNotificationMinutes);
                    break;

                case "physicaltempdirectory":
                    builder.Append(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
                    break;               

                case "systemadministratoremailaddress":
                    builder.Append(ApplicationContext.CymeVikDbSettings.SystemAdministratorEmailAddress);
                    break;

                case "senderrorstogalrinex":
                    builder.Append(ApplicationContext.CymeVikDbSettings.SendErrorsToGalriNex);
                    break;

                case "usernotificationsenabled":
                    builder.Append(ApplicationContext.CymeVikDbSettings.UserNotificationsEnabled);
                    break;

                // Writes a fixed literal instead of reading a setting.
                case "version":
                    builder.Append("3.172.0065");
                    break;
            }
        }
    }
}
