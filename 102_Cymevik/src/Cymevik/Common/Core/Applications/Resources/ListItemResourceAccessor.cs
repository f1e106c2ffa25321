using System;
using System.Web;
using CymeVik.Common.Core.Resources;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Applications.Resources
{
    public class ListItemResourceAccessor : ResourceAccessorBase
    {
        public ListItemResourceAccessor(string classKey) : base(classKey) { }

        /// <summary>
        /// Looks up "YesNo.True" or "YesNo.False".
        /// </summary>
        public string GetYesNoText(bool value)
        {
            return GetText("YesNo", value.ToString());
        }

        /// <summary>
        /// Use this method if the type name of the enum should not be built into the resource name.  
        /// The name of the resource entry should be in the form: SessionType.32, lt.IsSet.True, or 
        /// forecasting.Zone.3.
        /// </summary>
        /// <param name="enumValue">The enum value.</param>
        /// <param name="useEnumName">If true, then the name of the enum value will be used 
        /// instead of the value converted to its int value.  Use this when the enum value has the resource
        /// and the Enum.ToString value is the same.</param>
        public string GetText(Enum enumValue, bool useEnumName = false)
        {
            if (useEnumName)
            {
                return GetResourceString(enumValue.GetType().Name + "." + enumValue);
            }
            // By default the key uses the enum's int value, e.g. a member worth 3 of type Zone
            // gives "Zone.3".
            return GetResourceString(enumValue.GetType().Name + "." + EnumUtils.ToInt(enumValue));
        }

        public string GetText(string resourceName, string value)
        {
            return GetResourceString(resourceName + "." + value);
        }

        /// <summary>
        /// The enum is always turned into its int value here, never its member name.
        /// </summary>
        public string GetText(string resourceName, Enum value)
        {
            return GetResourceString(resourceName + "." + TypeConvert.ChangeType<int>(value));
        }

        public string GetText(string resourceName, int value)
        {
            return GetResourceString(resourceName + "." + value);
        }

    }
}
