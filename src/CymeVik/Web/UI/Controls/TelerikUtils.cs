/*
 * Maps the application's chart series type enum onto Telerik's series type through
 * EnumUtils.Convert.
 */
#region

using CymeVik.Common.Core.Utils;

#endregion

namespace CymeVik.Web.UI.Controls
{
    public static class TelerikUtils
    {
        public static Telerik.Charting.ChartSeriesType GetSeriesType(CymeVik.Common.Core.Enums.ChartSeriesType enumValue)
        {
            return EnumUtils.Convert<Telerik.Charting.ChartSeriesType>(enumValue);
        }
    }
}
