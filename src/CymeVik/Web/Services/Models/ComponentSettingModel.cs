/*
 * Represents one user preference as a component and a setting, stored under a single name joined
 * by "~".
 */
using CymeVik.Business.UserNS;

namespace CymeVik.Web.Services.Models
{
    public class ComponentSettingModel
    {
        public string Component { get; set; }

        public string Setting { get; set; }

        public string Value { get; set; }

        public ComponentSettingModel()
        {
        }

        /// <summary>
        /// The name must contain "~", or values[1] throws. For example, "grid~pageSize" gives
        /// Component "grid" and Setting "pageSize". Any text after a second "~" is dropped.
        /// </summary>
        public ComponentSettingModel(UserPreferenceValue businessObject)
        {
            string[] values = businessObject.Name.Split('~');

            Component = values[0];
            Setting = values[1];
            Value = businessObject.Value;
        }

        public ComponentSettingModel(string componentId, string setting, string value)
        {
            Component = componentId;
            Setting = setting;
            Value = value;
        }

        /// <summary>
        /// Builds the joined name that the business-object constructor splits apart.
        /// </summary>
        public static string GetPreferenceName(string component, string setting)
        {
            return component + "~" + setting;
        }
    }
}
