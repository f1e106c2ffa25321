/*
 * NLog layout renderer registered as "CymeVikSettings" that writes one of the application's
 * database settings into log output. The Setting property picks which value is written. It is
 * lower-cased before the switch, so "HostName" and "hostname" match alike. A name that matches no
 * case appends nothing, and "version" writes a fixed literal instead of a stored setting.
 */
using System;
using System.Linq;
using System.Text;
using CymeVik.Business.Config;

namespace CymeVik.Business.NLog
{
    [global::NLog.LayoutRenderers.LayoutRendererAttribute("CymeVikSettings")]
    public class CymeVikSettingsRenderer : global::NLog.LayoutRenderers.LayoutRenderer
    {
        public string Setting { get; set; }

        protected override void Append(System.Text.StringBuilder builder, global::NLog.LogEventInfo logEvent)
        {
            // Setting must be given in the layout, because calling ToLower on a null value throws
            // NullReferenceException.
            string setting = Setting.ToLower();

            switch (setting)
            {
                case "hostname" :
                    // HostName is written only when both the settings object and HostName are
                    // non-null; otherwise this case appends nothing.
                    if (CymeVik.Business.Config.ApplicationContext.CymeVikDbSettings != null && CymeVik.Business.Config.ApplicationContext.CymeVikDbSettings.HostName != null)
                    {
                        builder.Append(CymeVik.Business.Config.ApplicationContext.CymeVikDbSettings.HostName);
                    }
                break;

                case "timeoutminutes":
                    builder.Append(CymeVik.Business.Config.ApplicationContext.CymeVikDbSettings.TimeoutMinutes);
                break;

                case "physicaltempdirectory" :
                    builder.Append(CymeVik.Business.Config.ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
                break;

                case "systemadministratoremailaddress":
                    builder.Append(CymeVik.Business.Config.ApplicationContext.CymeVikDbSettings.SystemAdministratorEmailAddress);
                break;
                
                case "senderrorstogalrinex":
                    builder.Append(CymeVik.Business.Config.ApplicationContext.CymeVikDbSettings.SendErrorsToGalriNex);
                break;


                case "lastbatchnotrunningchecktime":
                    // The cast selects StringBuilder.Append(object), which writes the value's
                    // ToString() result.
                    builder.Append((object)CymeVik.Business.Config.ApplicationContext.CymeVikDbSettings.LastBatchNotRunningCheckTime);
                break;

                case "usernotificationsenabled":
                    builder.Append(CymeVik.Business.Config.ApplicationContext.CymeVikDbSettings.UserNotificationsEnabled);
                    break;

                case "applicationhelpurl":
                    builder.Append(CymeVik.Business.Config.ApplicationContext.CymeVikDbSettings.ApplicationHelpUrl);
                    break;

                case "version":
                    // The same text is written on every call, whatever the settings hold.
                    builder.Append("3.57.0001");
                    break;

            }
        }
    }
}
